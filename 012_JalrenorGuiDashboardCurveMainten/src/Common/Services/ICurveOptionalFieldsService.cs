/*
 * Subscribes optional field checks and returns an IDisposable for that subscription.
 */
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveOptionalFieldsService
{
    IDisposable SubscribeOptionalFieldChecks();
}
