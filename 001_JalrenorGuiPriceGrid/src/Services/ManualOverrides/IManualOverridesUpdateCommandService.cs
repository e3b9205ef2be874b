/*
 * Updates the manual overrides for one linked curve from a list of its price cells, and reports
 * the result through an IObservable of Unit.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.ManualOverrides;

public interface IManualOverridesUpdateCommandService
{
    IObservable<Unit> UpdateManualOverrides(
        LinkedCurve linkedCurve,
        List<PriceCellViewModel> priceCells);
}
