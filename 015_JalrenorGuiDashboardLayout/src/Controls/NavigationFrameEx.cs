/*
 * Extends the DevExpress NavigationFrame so a view model can drive back and forward navigation and
 * learn the journal state through bindings alone. Changing the NavigateBackPage or
 * NavigateForwardPage value moves the journal one step when that is possible. After each
 * navigation the frame sends CanGoBack and CanGoForward into two bound commands. After content
 * renders it runs PageLoadedCommand, so the view model can track enablement and page readiness
 * without holding a reference to the frame.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.WindowsUI.Navigation;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Layout.Controls
{
    [ExcludeFromCodeCoverage]
    public class NavigationFrameEx : NavigationFrame
    {
        public NavigationFrameEx()
            : base()
        {
            // Both handlers are attached in the constructor, so journal state is reported from the
            // very first navigation.
            Navigated += OnNavigated;
            ContentRendered += OnContentRendered;
        }

        /// <summary>
        /// Each journal flag is passed as the command parameter, boxed as an object. Unlike
        /// PageLoadedCommand these calls have no null check, so both enable commands must be bound
        /// before the first navigation completes.
        /// </summary>
        void OnNavigated(object sender, NavigationEventArgs e)
        {
            EnableNavigateBackPageCommand.Execute(Journal.CanGoBack);
            EnableNavigateForwardPageCommand.Execute(Journal.CanGoForward);
        }

        void OnContentRendered(object sender, EventArgs e)
        {
            // The null-conditional call makes PageLoadedCommand optional; if nothing is bound,
            // rendering goes ahead without notice.
            PageLoadedCommand?.Execute();
        }

        #region Public Properties
        /// <summary>
        /// Acts as a trigger and not as state: the change callback navigates, and the stored
        /// boolean carries no meaning of its own.
        /// </summary>
        public static readonly DependencyProperty NavigateBackPageProperty =
            DependencyProperty.Register("NavigateBackPage",
                                        typeof(bool),
                                        typeof(NavigationFrameEx),
                                        new FrameworkPropertyMetadata(false, OnNavigateBackPageChanged));

        public bool NavigateBackPage
        {
            get { return (bool)GetValue(NavigateBackPageProperty); }
            set { SetValue(NavigateBackPageProperty, value); }
        }

        public static readonly DependencyProperty NavigateForwardPageProperty =
            DependencyProperty.Register("NavigateForwardPage",
                                        typeof(bool),
                                        typeof(NavigationFrameEx),
                                        new FrameworkPropertyMetadata(false, OnNavigateForwardPageChanged));

        public bool NavigateForwardPage
        {
            get { return (bool)GetValue(NavigateForwardPageProperty); }
            set { SetValue(NavigateForwardPageProperty, value); }
        }

        /// <summary>
        /// Receives CanGoBack from OnNavigated as a boxed bool, which is why it is typed
        /// DelegateCommand&lt;object&gt;.
        /// </summary>
        public static readonly DependencyProperty EnableNavigateBackPageCommandProperty =
            DependencyProperty.Register("EnableNavigateBackPageCommand",
                                        typeof(DelegateCommand<object>),
                                        typeof(NavigationFrameEx),
                                        new FrameworkPropertyMetadata());

        public DelegateCommand<object> EnableNavigateBackPageCommand
        {
            get { return (DelegateCommand<object>)GetValue(EnableNavigateBackPageCommandProperty); }
            set { SetValue(EnableNavigateBackPageCommandProperty, value); }
        }

        public static readonly DependencyProperty EnableNavigateForwardPageCommandProperty =
            DependencyProperty.Register("EnableNavigateForwardPageCommand",
                                        typeof(DelegateCommand<object>),
                                        typeof(NavigationFrameEx),
                                        new FrameworkPropertyMetadata());

        public DelegateCommand<object> EnableNavigateForwardPageCommand
        {
            get { return (DelegateCommand<object>)GetValue(EnableNavigateForwardPageCommandProperty); }
            set { SetValue(EnableNavigateForwardPageCommandProperty, value); }
        }

        public static readonly DependencyProperty PageLoadedCommandProperty = DependencyProperty.Register(
            nameof(PageLoadedCommand),
            typeof(DelegateCommand),
            typeof(NavigationFrameEx),
            new FrameworkPropertyMetadata());

        public DelegateCommand PageLoadedCommand
        {
            get => (DelegateCommand)GetValue(PageLoadedCommandProperty);
            set => SetValue(PageLoadedCommandProperty, value);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on any change of value, false to true and true to false alike, so each toggle from
        /// the view model is one step back. Setting the same value again does nothing. For example,
        /// with the value at false, setting true calls GoBack, and a later set to false calls
        /// GoBack again. When the journal cannot go back, the new value is still stored but no
        /// navigation happens.
        /// </summary>
        static void OnNavigateBackPageChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            NavigationFrameEx navigationFrame = (NavigationFrameEx)dependencyObject;

            if (navigationFrame.Journal.CanGoBack)
            {
                navigationFrame.GoBack();
            }
        }

        /// <summary>
        /// Mirrors OnNavigateBackPageChanged: each change of value moves one step forward, and only
        /// while Journal.CanGoForward is true.
        /// </summary>
        static void OnNavigateForwardPageChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            NavigationFrameEx navigationFrame = (NavigationFrameEx)dependencyObject;

            if (navigationFrame.Journal.CanGoForward)
            {
                navigationFrame.GoForward();
            }
        }
        #endregion
    }
}
