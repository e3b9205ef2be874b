/*
 * Disposable service that updates the premiums for one linked curve from a read-only list of price
 * cells and returns an IObservable of Unit.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface ITenorPremiumsUpdateCommandService : IDisposable
{
    IObservable<Unit> UpdatePremiums(LinkedCurve linkedCurve, IReadOnlyList<PriceCellViewModel> priceCells);
}
