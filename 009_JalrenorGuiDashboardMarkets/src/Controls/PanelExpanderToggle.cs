/*
 * A panel toggle whose state is held in boolean dependency properties for the template and
 * bindings to read. The initial state can come from InitialToggleState, which is mapped to these
 * flags on the dispatcher at Input priority. After that, clicks on the two named template buttons
 * set the flags directly.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Jalrenor.Gui.Dashboard.Common;

    [ExcludeFromCodeCoverage]
    public class PanelExpanderToggle : UserControl
    {
        public static readonly DependencyProperty InitialToggleStateProperty = DependencyProperty.Register(
            nameof(InitialToggleState),
            typeof(ExpanderToggleState),
            typeof(PanelExpanderToggle),
            new PropertyMetadata(default(ExpanderToggleState), OnInitialToggleState));

        public ExpanderToggleState InitialToggleState
        {
            get => (ExpanderToggleState)GetValue(InitialToggleStateProperty);
            set => SetValue(InitialToggleStateProperty, value);
        }

        /// <summary>
        /// The mapping is deferred, so it reads InitialToggleState when the queued action runs. If
        /// the value changes again before then, the latest value is used.
        /// </summary>
        private static void OnInitialToggleState(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is not PanelExpanderToggle toggle)
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                new Action(() => { UpdateExpanderFromToggleState(toggle); }));
        }

        /// <summary>
        /// Each state sets three flags and leaves CollapsePanel alone. Maximised matches a click on
        /// the expand button: expanded, expand button hidden, restore button shown. Collapsed gives
        /// not expanded with the expand button shown. Expanded gives expanded with the expand
        /// button shown. Any other value changes nothing.
        /// </summary>
        private static void UpdateExpanderFromToggleState(PanelExpanderToggle toggle)
        {
            switch (toggle.InitialToggleState)
            {
                case ExpanderToggleState.Maximised:
                    toggle.ExpandPanel = true;
                    toggle.ShowExpandPanelButton = false;
                    toggle.ShowRestorePanelButton = true;
                    break;
                case ExpanderToggleState.Collapsed:
                    toggle.ExpandPanel = false;
                    toggle.ShowExpandPanelButton = true;
                    toggle.ShowRestorePanelButton = false;
                    break;
                case ExpanderToggleState.Expanded:
                    toggle.ExpandPanel = true;
                    toggle.ShowExpandPanelButton = true;
                    toggle.ShowRestorePanelButton = false;
                    break;
            }
        }

        public static readonly DependencyProperty ExpandPanelProperty = DependencyProperty.Register(
            nameof(ExpandPanel),
            typeof(bool),
            typeof(PanelExpanderToggle),
            new PropertyMetadata(default(bool)));

        public bool ExpandPanel
        {
            get => (bool)GetValue(ExpandPanelProperty);
            set => SetValue(ExpandPanelProperty, value);
        }

        public static readonly DependencyProperty CollapsePanelProperty = DependencyProperty.Register(
            nameof(CollapsePanel),
            typeof(bool),
            typeof(PanelExpanderToggle),
            new PropertyMetadata(default(bool)));

        public bool CollapsePanel
        {
            get => (bool)GetValue(CollapsePanelProperty);
            set => SetValue(CollapsePanelProperty, value);
        }

        /// <summary>
        /// The defaults are the expand button shown and the restore button hidden.
        /// </summary>
        public static readonly DependencyProperty ShowExpandPanelButtonProperty = DependencyProperty.Register(
            nameof(ShowExpandPanelButton),
            typeof(bool),
            typeof(PanelExpanderToggle),
            new PropertyMetadata(true));

        public bool ShowExpandPanelButton
        {
            get => (bool)GetValue(ShowExpandPanelButtonProperty);
            set => SetValue(ShowExpandPanelButtonProperty, value);
        }

        public static readonly DependencyProperty ShowRestorePanelButtonProperty = DependencyProperty.Register(
            nameof(ShowRestorePanelButton),
            typeof(bool),
            typeof(PanelExpanderToggle),
            new PropertyMetadata(false));

        public bool ShowRestorePanelButton
        {
            get => (bool)GetValue(ShowRestorePanelButtonProperty);
            set => SetValue(ShowRestorePanelButtonProperty, value);
        }

        /// <summary>
        /// If either named part is missing or is not a Button, it is skipped with no error.
        /// Handlers are attached to the buttons found in the template now applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (Template.FindName("PART_ExpandButton", this) is Button expand)
            {
                // Expand sets ExpandPanel true and CollapsePanel false, hides the expand button
                // and shows the restore button.
                expand.Click += (_, _) =>
                {
                    ExpandPanel = true;
                    CollapsePanel = false;
                    ShowExpandPanelButton = false;
                    ShowRestorePanelButton = true;
                };
            }
            if (Template.FindName("PART_RestoreButton", this) is Button restore)
            {
                // Restore sets both ExpandPanel and CollapsePanel true and swaps the buttons back.
                restore.Click += (_, _) =>
                {
                    ExpandPanel = true;
                    CollapsePanel = true;
                    ShowExpandPanelButton = true;
                    ShowRestorePanelButton = false;
                };
            }

            base.OnApplyTemplate();
        }
    }
}
