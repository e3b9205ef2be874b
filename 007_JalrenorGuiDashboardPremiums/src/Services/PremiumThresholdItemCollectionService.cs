using Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Row service for one premiums grid. Rows are validated when they are handed in, because a row
/// whose threshold was never set (the default row, a new row) has not been validated yet.
/// </summary>
internal sealed class PremiumThresholdItemCollectionService : EditableItemCollectionService<IPremiumThresholdItem>, IPremiumThresholdRowService
{
    private readonly IPremiumRowValidationService _validationService;

    public PremiumThresholdItemCollectionService(IDuplicatePremiumItemsService duplicateItemsService, IPremiumRowValidationService validationService)
        : base(duplicateItemsService)
    {
        _validationService = validationService;
    }

    public new void RefreshItems(IList<IPremiumThresholdItem> items)
    {
        foreach (var item in items)
        {
            _validationService.ValidateRow(item);
        }

        base.RefreshItems(items);
    }
}
