/*
 * Rewrites a dictionary of changed curve properties in place so that its values read as display
 * text, then returns that same dictionary. Null values become the NotSet marker. A non-null value
 * is swapped for a name, code or number only when its property name and runtime type match a known
 * case, and every other value stays as it was. Currency and calendar ids are resolved against
 * snapshots from the curve control service.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;

/// <summary>
/// Parses draft changes and replaces display names based on underlying ids of objects.
/// </summary>
internal class DraftCurveChangesParser : IDraftCurveChangesParser
{
    private const string NotSet = "<Not Set>";
    private readonly ICurveControlService _curveControlService;

    public DraftCurveChangesParser(ICurveControlService curveControlService)
    {
        _curveControlService = curveControlService;
    }

    public Dictionary<string, object?> ParseChanges(Dictionary<string, object?> draftChanges)
    {
        foreach (var (propertyName, propertyValue) in draftChanges)
        {
            // Null is checked first, so TryGetDisplayValue is only given non-null values.
            if (propertyValue == null)
            {
                draftChanges[propertyName] = NotSet;
            }
            else
            {
                if (TryGetDisplayValue(propertyName, propertyValue, out var display))
                {
                    draftChanges[propertyName] = display;
                }
            }
        }

        return draftChanges;
    }

    private bool TryGetDisplayValue(string propertyName, object value, out object? display)
    {
        switch (propertyName)
        {
            case nameof(ManualPriceCurveViewModel.OverrideCurrencyCode):
                if (value is int id)
                {
                    // First throws if no currency in the snapshot has this id, whereas the
                    // calendar case below leaves the value unchanged when nothing matches.
                    var currencyCode = _curveControlService.GetCurrencyCodesSnapshot().First(ccy => ccy.Id == id);

                    display = currencyCode.Code;
                    return true;
                }

                break;

            case nameof(ManualPriceCurveViewModel.ProductDefinition):
                if (value is ProductDefinition productDefinition)
                {
                    display = productDefinition.Name;
                    return true;
                }

                break;

            // Both density keys carry a whole Density object, so each key shows only its own part:
            // the unit of volume here and the factor below.
            case nameof(ManualPriceCurveViewModel.OverrideDensityUnitOfVolume):
                if (value is Density density)
                {
                    display = density.UnitOfVolume;
                    return true;
                }

                break;

            case nameof(ManualPriceCurveViewModel.OverrideDensityFactor):
                if (value is Density den)
                {
                    display = den.Factor;
                    return true;
                }

                break;

            case nameof(ManualPriceCurveViewModel.AutoActivationHolidayCalendar):
                if (value is int calId)
                {
                    var calendar = _curveControlService
                        .GetCalendarsSnapshot()
                        .FirstOrDefault(c => c.Id == calId);

                    if (calendar != null)
                    {
                        // A calendar whose description IsNullOrWhiteSpace reports as blank is
                        // shown by its code instead.
                        display = calendar.Description.IsNullOrWhiteSpace()
                            ? calendar.Code
                            : calendar.Description;
                        return true;
                    }
                }

                break;
        }

        // Reached for unknown property names and for values of an unexpected type, and the caller
        // then keeps the original value.
        display = null;
        return false;
    }
}
