/*
 * Builds the complete set of per-property comparers used to detect product edits by copying the
 * shared comparers and adding case-insensitive ones for the Name and Description text fields.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Changes;

internal class ProductChangedObserverComparers : IProductChangedObserverComparers
{
    public ProductChangedObserverComparers(IProductComparers productComparers)
    {
        // The supplied dictionary is copied, so the two additions do not alter it. The initializer
        // calls Add, so a Name or Description key already in the copy would throw.
        Comparers = new Dictionary<string, IPropertyComparer>(productComparers.Comparers)
        {
            { nameof(ProductViewModel.Name), new PropertyComparer<string>(c => c.Name, CompareName) },
            { nameof(ProductViewModel.Description), new PropertyComparer<string>(c => c.Description, CompareDescription) }
        };
    }

    /// <summary>
    /// Gets the dictionary of property comparers.
    /// </summary>
    public Dictionary<string, IPropertyComparer> Comparers { get; }

    private static bool CompareName(ProductViewModel viewModel, string value)
    {
        // Case-insensitive, so changing "Crude" to "CRUDE" counts as unchanged. Two nulls are
        // equal, but null and an empty string are not.
        return string.Equals(viewModel.Name, value, StringComparison.InvariantCultureIgnoreCase);
    }

    private static bool CompareDescription(ProductViewModel viewModel, string value)
    {
        return string.Equals(viewModel.Description, value, StringComparison.InvariantCultureIgnoreCase);
    }
}
