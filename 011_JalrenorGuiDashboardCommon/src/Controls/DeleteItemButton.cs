/*
 * Button subclass with its own default style key that carries an IsDeleted flag, false by default,
 * and a Prism DelegateCommand in DeleteCommand, null by default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public class DeleteItemButton : Button
{
    static DeleteItemButton()
    {
        // The style key override makes WPF apply the implicit style keyed by DeleteItemButton
        // instead of the Button style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DeleteItemButton), new FrameworkPropertyMetadata(typeof(DeleteItemButton)));
    }

    public static readonly DependencyProperty IsDeletedProperty =
        DependencyProperty.Register(nameof(IsDeleted), typeof(bool), typeof(DeleteItemButton), new FrameworkPropertyMetadata(false));

    public bool IsDeleted
    {
        get => (bool)GetValue(IsDeletedProperty);
        set => SetValue(IsDeletedProperty, value);
    }
    /// <summary>
    /// Typed as DelegateCommand rather than ICommand, so only DelegateCommand instances can be
    /// assigned or bound here.
    /// </summary>
    public static readonly DependencyProperty DeleteCommandProperty =
        DependencyProperty.Register(nameof(DeleteCommand), typeof(DelegateCommand), typeof(DeleteItemButton), new FrameworkPropertyMetadata(null));

    public DelegateCommand DeleteCommand
    {
        get => (DelegateCommand)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }
}
