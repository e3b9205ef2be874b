/*
 * Subscribes optional field checks for a price curve view model against manual curve optional
 * flags and returns an IDisposable for the subscription.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveOptionalFieldsService
{
    IDisposable SubscribeOptionalFieldChecks(ManualCurveOptionalFlags manualCurveOptionalFlags, PriceCurveViewModel priceCurve);
}
