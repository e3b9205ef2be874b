/*
 * Accepts price band removals for linked curves and exposes an observable of linked curves.
 */
using System;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IRemovePriceBandService : IDisposable
{
    void RemovePriceBand(LinkedCurve linkedCurve);

    IObservable<LinkedCurve> OnRemovePriceBand { get; }
}
