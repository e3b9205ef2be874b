/*
 * Carries what one curve publication row needs: ids, the stored price and FX settings, ownership
 * and premium flags, and child publisher rows. The price-curve controller compares edited
 * view-model values against PriceCurveSetting to raise change flags.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Common;

public class CurvePublicationDetails
{
    public int PriceCurveId { get; set; }
    public int FxCurveId { get; set; }
    public int CurveGroupId { get; set; }
    public int? ParentCurveDefinitionId { get; set; }
    public int? ManualCurveDefinitionId { get; set; }
    public PriceCurveSetting PriceCurveSetting { get; set; } = null!;
    public FxCurveSetting FxCurveSetting { get; set; } = null!;
    /// <summary>
    /// Falls back to 0 when PriceCurveSetting is null. The value comes from the stored price
    /// setting, not from CurrentPublisherId.
    /// </summary>
    public int OriginalPriceCurvePublisherId => PriceCurveSetting?.PublisherId ?? 0;
    public int CurrentPublisherId { get; set; }
    public bool UserHasPremiums { get; set; }
    public bool PublisherHasPremiums { get; set; }
    public bool IsOwnedByCurrentUser { get; set; }
    public List<CurvePublisherViewModel> Children { get; set; } = null!;
}
