/*
 * Internal pair of TimeOnly values: a disable start time and end time.
 */
using System;

namespace Jalrenor.Gui.Dashboard.Common.Services.Application {
    internal interface IPackageUpdateTimeWindow {
        TimeOnly DisableStartTime { get; }
        TimeOnly DisableEndTime { get; }
    }
}
