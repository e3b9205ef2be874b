/*
 * Keeps a grid band's AdjustedVisibleIndex in step with its ActualVisibleIndex. When the behavior
 * is attached, a binding feeds the band's ActualVisibleIndex into a private dependency property.
 * Each change then passes through the change callback, which writes the new value onto the band.
 * On detaching, the binding is cleared.
 */
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm.UI.Interactivity;
using Jalrenor.Gui.PriceGrid.Controls;

namespace Jalrenor.Gui.PriceGrid.Behaviors;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class BandAdjustedIndexBehavior : Behavior<GridControlBandEx>
{
    protected static readonly DependencyProperty BandActualVisibleIndexProperty =
        DependencyProperty.Register(nameof(BandActualVisibleIndex), typeof(int), typeof(BandAdjustedIndexBehavior),
            new PropertyMetadata(0, OnActualVisibleIndexChanged));

    protected double BandActualVisibleIndex
    {
        get => (double)GetValue(BandActualVisibleIndexProperty);
        set => SetValue(BandActualVisibleIndexProperty, value);
    }

    /// <summary>
    /// Runs on every change of the bound value, including the first one the binding delivers after
    /// attaching, and copies the new index onto the associated band as an int.
    /// </summary>
    private static void OnActualVisibleIndexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        ((BandAdjustedIndexBehavior)obj).AssociatedObject!.SetValue(GridControlBandEx.AdjustedVisibleIndexProperty, (int)args.NewValue);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        // The binding path is the name of the band's dependency property, with the band as the
        // source, so any later change to the band's ActualVisibleIndex flows into this behavior.
        BindingOperations.SetBinding(this, BandActualVisibleIndexProperty, new Binding(GridControlBandEx.ActualVisibleIndexProperty.Name)
        {
            Source = AssociatedObject!,
        });
    }

    protected override void OnDetaching()
    {
        // Clearing the value also removes the binding set in OnAttached, so the detached band no
        // longer drives this behavior.
        ClearValue(BandActualVisibleIndexProperty);
        base.OnDetaching();
    }
}
