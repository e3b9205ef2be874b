/*
 * Builds a dictionary from a list of service status notifications, keyed by SubSystem, with a
 * SystemStatusRowViewModel for each key.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface ISubSystemStatusLookupProvider {
    Dictionary<SubSystem, SystemStatusRowViewModel> GetSubSystemStatusLookup(
        IList<ServiceStatusNotification> statusNotifications
    );
}
