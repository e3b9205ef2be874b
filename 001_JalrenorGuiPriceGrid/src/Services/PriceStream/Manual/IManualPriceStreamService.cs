/*
 * Manual price stream service that extends IPriceStreamService and IDisposable. It has an
 * Initialize call, an observable of manual curve definitions over monthly tenors and a settable
 * snapshot of that curve.
 */
using System;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream;

namespace Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;

public interface IManualPriceStreamService : IPriceStreamService, IDisposable
{
    void Initialize();

    IObservable<ManualCurveDefinition<MonthlyTenor>> ManualCurve { get; }

    ManualCurveDefinition<MonthlyTenor> ManualCurveSnapshot { get; set; }
}
