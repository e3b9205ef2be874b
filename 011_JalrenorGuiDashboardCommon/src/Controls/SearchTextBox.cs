/*
 * A templated search box with a watermark. It keeps ShowClearText in step with SearchText, and the
 * template's clear button empties the text and then runs an optional command.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controls
{
    [ExcludeFromCodeCoverage]
    public class SearchTextBox : Control
    {
        /// <summary>
        /// The change callback recalculates ShowClearText on every SearchText change, whether the
        /// change comes from a binding, from code or from the clear button.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register (
            nameof(SearchText), typeof(string), typeof(SearchTextBox),
            new UIPropertyMetadata(null, OnSearchTextChanged));

        public static readonly DependencyProperty ClearTextCommandProperty =
            DependencyProperty.Register(nameof(ClearTextCommand), typeof(DelegateCommand), typeof(SearchTextBox),
                                         new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTextProperty =
            DependencyProperty.Register(nameof(WatermarkText), typeof(string), typeof(SearchTextBox), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ShowClearTextProperty =
            DependencyProperty.Register(
                nameof(ShowClearText), typeof(bool), typeof(SearchTextBox), new UIPropertyMetadata(false));

        static SearchTextBox () =>
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        /// <summary>
        /// A null or empty string hides the clear button and any other text shows it. For example,
        /// "a" gives true, and null after a clear gives false.
        /// </summary>
        private static void OnSearchTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is not SearchTextBox searchTextBox) return;

            searchTextBox.ShowClearText = !string.IsNullOrEmpty(searchTextBox.SearchText);
        }

        /// <summary>
        /// This command is optional. When it is null, clearing only resets the text.
        /// </summary>
        public DelegateCommand ClearTextCommand
        {
            get => (DelegateCommand)GetValue(ClearTextCommandProperty);
            set => SetValue(ClearTextCommandProperty, value);
        }

        public string WatermarkText
        {
            get => (string)GetValue(WatermarkTextProperty);
            set => SetValue(WatermarkTextProperty, value);
        }

        /// <summary>
        /// Set by OnSearchTextChanged. Setting it directly works, but the next text change
        /// overwrites it.
        /// </summary>
        public bool ShowClearText
        {
            get => (bool)GetValue(ShowClearTextProperty);
            set => SetValue(ShowClearTextProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // If the template has no Button named PART_Button, no clear handler is attached.
            if (Template.FindName(@"PART_Button", this) is Button button)
            {
                button.Click += (_, _) =>
                {
                    // The text is cleared before the command runs, so the command sees an empty
                    // search and ShowClearText is already false.
                    SearchText = null;
                    ClearTextCommand?.Execute();
                };
            }

            base.OnApplyTemplate();
        }
    }
}
