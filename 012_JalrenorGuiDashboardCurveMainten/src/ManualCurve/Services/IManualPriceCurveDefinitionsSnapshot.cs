/*
 * Disposable holder that exposes price curve definitions as an enumerable property rather than a
 * stream.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManualPriceCurveDefinitionsSnapshot : IDisposable
{
    IEnumerable<PriceCurveDefinition> PriceCurveDefinitions { get; }
}
