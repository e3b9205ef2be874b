/*
 * Pairs a getter that reads one value from a product definition with a function comparing that
 * value to the view model. Compare passes the getter's result straight into that function.
 */
using System;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

public class PropertyComparer<T>(
    Func<ProductDefinition, T> getter,
    Func<ProductViewModel, T, bool> comparer)
    : IPropertyComparer
{
    public bool Compare(ProductViewModel viewModel, ProductDefinition productDefinition)
    {
        return comparer(viewModel, getter(productDefinition));
    }

    public object GetValue(ProductDefinition productDefinition)
    {
        return getter(productDefinition);
    }
}
