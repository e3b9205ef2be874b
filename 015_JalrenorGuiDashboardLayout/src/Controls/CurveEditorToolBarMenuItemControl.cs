/*
 * A lookless WPF control that holds the state and commands for a curve editor toolbar menu item: a
 * title, two visibility flags, and update, undo and cancel commands. Its static constructor makes
 * WPF look up a default style keyed on this type, so its visuals come from a theme template. That
 * template and a view model talk to each other through these dependency properties; the control
 * never reads or runs them itself.
 */
using Prism.Commands;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Controls
{
    [ExcludeFromCodeCoverage]
    public class CurveEditorToolBarMenuItemControl : Control
    {
        /// <summary>
        /// Without this override WPF would keep looking up the style of the base Control, and the
        /// template written for this type would never be applied.
        /// </summary>
        static CurveEditorToolBarMenuItemControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurveEditorToolBarMenuItemControl), new FrameworkPropertyMetadata(typeof(CurveEditorToolBarMenuItemControl)));
        }

        /// <summary>
        /// Defaults to false, so the toolbar reads as hidden until a binding or setter turns it on.
        /// </summary>
        public static readonly DependencyProperty ShowToolBarProperty =
            DependencyProperty.Register(
                nameof(ShowToolBar),
                typeof(bool),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata(false));

        /// <summary>
        /// No default value is given, so Title is null until it is set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata());

        /// <summary>
        /// Typed as Prism's non-generic DelegateCommand, so only that type or a subclass can be
        /// bound to it; the same holds for UndoCommand and CancelCommand.
        /// </summary>
        public static readonly DependencyProperty UpdateCommandProperty =
            DependencyProperty.Register(
                nameof(UpdateCommand),
                typeof(DelegateCommand),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata());

        public static readonly DependencyProperty UndoCommandProperty =
            DependencyProperty.Register(
                nameof(UndoCommand),
                typeof(DelegateCommand),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata());

        public static readonly DependencyProperty CancelCommandProperty =
            DependencyProperty.Register(
                nameof(CancelCommand),
                typeof(DelegateCommand),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata());

        public bool ShowToolBar
        {
            get => (bool)GetValue(ShowToolBarProperty);
            set => SetValue(ShowToolBarProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public DelegateCommand UpdateCommand
        {
            get => (DelegateCommand)GetValue(UpdateCommandProperty);
            set => SetValue(UpdateCommandProperty, value);
        }

        public DelegateCommand UndoCommand
        {
            get => (DelegateCommand)GetValue(UndoCommandProperty);
            set => SetValue(UndoCommandProperty, value);
        }

        public DelegateCommand CancelCommand
        {
            get => (DelegateCommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        /// <summary>
        /// Defaults to false, like ShowToolBar, so the cancel button is off unless it is enabled on
        /// purpose.
        /// </summary>
        public static readonly DependencyProperty ShowCancelButtonProperty =
            DependencyProperty.Register(
                nameof(ShowCancelButton),
                typeof(bool),
                typeof(CurveEditorToolBarMenuItemControl),
                new PropertyMetadata(false));

        public bool ShowCancelButton
        {
            get => (bool)GetValue(ShowCancelButtonProperty);
            set => SetValue(ShowCancelButtonProperty, value);
        }
    }
}
