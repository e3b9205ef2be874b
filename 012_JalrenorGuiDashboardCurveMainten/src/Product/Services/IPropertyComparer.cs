/*
 * Compare tests a product view model against a product definition, and GetValue reads the
 * definition's value as an object.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services;

public interface IPropertyComparer
{
    bool Compare(ProductViewModel viewModel, ProductDefinition productDefinition);

    object GetValue(ProductDefinition productDefinition);
}
