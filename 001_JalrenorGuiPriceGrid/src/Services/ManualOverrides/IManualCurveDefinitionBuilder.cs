/*
 * Disposable builder that returns a derived curve definition for a curve id, including overrides
 * taken from a list of price cells.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides;

public interface IManualCurveDefinitionBuilder : IDisposable
{
    DerivedCurveDefinition GetManualCurveDefinitionWithOverrides(
        int curveId,
        List<PriceCellViewModel> priceCells);
}
