/*
 * Contract that rebuilds bound price cells, keyed by worksheet id and then CellPoint, from saved
 * scratch pad settings and a lookup of price cells by LinkedCurve.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IScratchPadSettingsRestorationService
{
    Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> GetPriceCellsFromSettings(
        DashboardScratchPadSettings scratchPadSettings,
        Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurveLookup);
}
