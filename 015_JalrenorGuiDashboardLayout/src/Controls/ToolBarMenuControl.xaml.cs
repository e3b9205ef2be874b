/*
 * Provides two WPF controls for the tool bar menu. One is a user control whose data context is the
 * controller's view model. The other is a templated menu item control that exposes a visibility
 * flag, a title, and update and undo commands as dependency properties, so XAML can bind them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Prism.Commands;
 

namespace Jalrenor.Gui.Dashboard.Layout.Controls;

[ExcludeFromCodeCoverage]
public partial class ToolBarMenuControl : UserControl
{
    public ToolBarMenuControl(IToolBarMenuViewModelController controller)
    {
        // The data context is assigned before InitializeComponent, so bindings in the loaded
        // markup resolve against the view model as soon as they are created.
        DataContext = controller.ViewModel;
        InitializeComponent();
    }
}

[ExcludeFromCodeCoverage]
public class ToolBarMenuItemControl : Control
{
    static ToolBarMenuItemControl()
    {
        // Overriding the default style key makes WPF look up a default style keyed by this type
        // instead of the one for the base Control.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarMenuItemControl), new FrameworkPropertyMetadata(typeof(ToolBarMenuItemControl)));
    }

    /// <summary>
    /// Defaults to false, so the tool bar stays hidden until something sets or binds the property.
    /// </summary>
    public static readonly DependencyProperty ShowToolBarProperty = DependencyProperty.Register(
        nameof(ShowToolBar), typeof(bool), typeof(ToolBarMenuItemControl), new PropertyMetadata(false));

    public bool ShowToolBar
    {
        get => (bool)GetValue(ShowToolBarProperty);
        set => SetValue(ShowToolBarProperty, value);
    }

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title), typeof(string), typeof(ToolBarMenuItemControl), new PropertyMetadata(default(string)));

    public string Title
    {
        get => (string) GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// The property is typed as Prism's DelegateCommand rather than ICommand, so only
    /// DelegateCommand instances can be assigned; the default is null.
    /// </summary>
    public static readonly DependencyProperty UpdateCommandProperty = DependencyProperty.Register(
        nameof(UpdateCommand), typeof(DelegateCommand), typeof(ToolBarMenuItemControl), new PropertyMetadata(default(DelegateCommand)));

    public DelegateCommand UpdateCommand
    {
        get => (DelegateCommand) GetValue(UpdateCommandProperty);
        set => SetValue(UpdateCommandProperty, value);
    }

    public static readonly DependencyProperty UndoCommandProperty = DependencyProperty.Register(
        nameof(UndoCommand), typeof(DelegateCommand), typeof(ToolBarMenuItemControl), new PropertyMetadata(default(DelegateCommand)));

    public DelegateCommand UndoCommand
    {
        get => (DelegateCommand) GetValue(UndoCommandProperty);
        set => SetValue(UndoCommandProperty, value);
    }
}
