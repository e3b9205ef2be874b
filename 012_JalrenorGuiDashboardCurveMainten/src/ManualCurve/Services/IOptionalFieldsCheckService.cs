/*
 * Subscribes optional field checks for a manual price curve view model and its optional flags, and
 * returns an IDisposable for the subscription.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IOptionalFieldsCheckService
{
    IDisposable SubscribeOptionalFieldChecks(ManualCurveOptionalFlags manualCurveOptionalFlags, ManualPriceCurveViewModel manualPriceCurve);
}
