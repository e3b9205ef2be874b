/*
 * A content control that holds OK and Cancel commands and a popup flag for a scratch-pad info
 * bubble. It also keeps a second flag that latches the first time the popup is shown.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Controls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Prism.Commands;

    [ExcludeFromCodeCoverage]
    public class ScratchPadInfoBubbleControl : ContentControl
    {
        public static readonly DependencyProperty OkCommandProperty = DependencyProperty.Register("OkCommand",
            typeof(DelegateCommand), typeof(ScratchPadInfoBubbleControl),
            new UIPropertyMetadata(null));

        public DelegateCommand OkCommand
        {
            get => (DelegateCommand)GetValue(OkCommandProperty);
            set => SetValue(OkCommandProperty, value);
        }

        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register("CancelCommand",
            typeof(DelegateCommand), typeof(ScratchPadInfoBubbleControl),
            new UIPropertyMetadata(null));

        public DelegateCommand CancelCommand
        {
            get => (DelegateCommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        public static readonly DependencyProperty ShowPopupProperty = DependencyProperty.Register("ShowPopup",
            typeof(bool), typeof(ScratchPadInfoBubbleControl),
            new UIPropertyMetadata(false, OnShowPopup));

        public bool ShowPopup
        {
            get => (bool)GetValue(ShowPopupProperty);
            set => SetValue(ShowPopupProperty, value);
        }

        /// <summary>
        /// This latches ShowPopupFirst when ShowPopup becomes true. Example: false to true sets
        /// ShowPopupFirst to true. A later true to false to true leaves it true, because nothing in
        /// this class ever resets it.
        /// </summary>
        private static void OnShowPopup(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is not ScratchPadInfoBubbleControl scratchPadHelp)
            {
                return;
            }

            if (!scratchPadHelp.ShowPopup || scratchPadHelp.ShowPopupFirst)
            {
                return;
            }

            scratchPadHelp.ShowPopupFirst = true;
        }

        /// <summary>
        /// The default is false. It becomes true only through OnShowPopup or an outside setter.
        /// </summary>
        public static readonly DependencyProperty ShowPopupFirstProperty = DependencyProperty.Register("ShowPopupFirst",
            typeof(bool), typeof(ScratchPadInfoBubbleControl),
            new UIPropertyMetadata(false));

        public bool ShowPopupFirst
        {
            get => (bool)GetValue(ShowPopupFirstProperty);
            set => SetValue(ShowPopupFirstProperty, value);
        }
    }
}
