/*
 * Turns raw draft-change values into display values by rewriting the entries of the given
 * dictionary in place and returning that same instance. Null values become the NotSet text. A
 * value whose property name and runtime type match a known case is replaced by a readable form,
 * and every other value is left as it was.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges;

internal class PriceCurveDraftChangesParser : IPriceCurveDraftChangesParser
{
    private const string NotSet = "<Not Set>";
    private readonly ICurveControlService _curveControlService;

    public PriceCurveDraftChangesParser(ICurveControlService curveControlService)
    {
        _curveControlService = curveControlService;
    }

    /// <inheritdoc />
    public Dictionary<string, object> ParseChanges(Dictionary<string, object> draftChanges)
    {
        // For example, {OverrideCurrencyCode: 5, Name: "X", MaxPeriodCount: null} becomes
        // {OverrideCurrencyCode: the code of the currency with id 5, Name: "X", MaxPeriodCount:
        // "<Not Set>"}.
        foreach (var (key, value) in draftChanges)
        {
            if (value == null)
            {
                draftChanges[key] = NotSet;
            }
            else if (TryGetDisplayValue(key, value, out var display))
            {
                draftChanges[key] = display!;
            }
        }

        return draftChanges;
    }

    private bool TryGetDisplayValue(string propertyName, object value, out object? display)
    {
        // Each case needs both the property name and the value's runtime type; a matching name
        // with another type falls to default and the value is kept.
        switch (propertyName)
        {
            case nameof(PriceCurveDefinition.OverrideCurrencyCode) when value is int id:
                // First throws if the currency snapshot holds no entry with this id.
                var ccy = _curveControlService.GetCurrencyCodesSnapshot().First(ccy => ccy.Id == id);
                display = ccy.Code;
                return true;
            case nameof(PriceCurveDefinition.ProductDefinition) when value is ProductDefinition prod:
                display = prod.Name;
                return true;
            case nameof(PriceCurveViewModel.OverrideDensityUnitOfVolume) when value is Density density:
                display = density.UnitOfVolume;
                return true;
            case nameof(PriceCurveViewModel.OverrideDensityFactor) when value is Density density:
                display = density.Factor;
                return true;
            default:
                display = null;
                return false;
        }
    }
}
