/*
 * Pairs a linked curve with an optional price curve id, both fixed at construction.
 */
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.Common.Services.Settings;

public class FilterSettingsItem(LinkedCurve linkedCurve, int? priceCurveId = null)
{
	public LinkedCurve LinkedCurve { get; } = linkedCurve;
	public int? PriceCurveId { get; } = priceCurveId;
}
