/*
 * Adapts a ProductDefinition to ICurveDefinitionItem, copying Id and Name at construction; Name's
 * change notification fires then, before any listener can attach. All four status flags are
 * constant false, so a product never shows as draft or pending approval.
 */
using Jalrenor.DataContracts.Curve;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class ProductDefinitionItem : BindableBase, ICurveDefinitionItem
{
    private readonly string _name;

    public ProductDefinitionItem(ProductDefinition productDefinition)
    {
        ProductDefinition = productDefinition;
        Id = productDefinition.Id;
        Name = productDefinition.Name;
    }

    public ProductDefinition ProductDefinition { get; init; }
    public int Id { get; init; }

    public string Name
    {
        get => _name;

        init
        {
            _name = value;

            RaisePropertyChanged(nameof(Name));
        }
    }

    public bool IsDraftCurrentUser => false;

    public bool IsDraftOtherUser => false;

    public bool IsDraft => false;

    public bool IsActivePendingApproval => false;
}
