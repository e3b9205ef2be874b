/*
 * Builds one dashboard status row per subsystem from a batch of service status notifications.
 * Notifications with no subsystem are dropped, and the rest are grouped by subsystem. Each group
 * is merged into a per-subsystem, per-service store in _lookup that persists across calls, so a
 * row reflects the latest notification of every service ever reported for that subsystem, not only
 * those in the current batch. Each merged list is then reduced to a row whose status is Error,
 * Warning or Ok, plus any action messages.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
  public class SubSystemStatusLookupProvider : ISubSystemStatusLookupProvider
  {
    public Dictionary<SubSystem, SystemStatusRowViewModel> GetSubSystemStatusLookup(IList<ServiceStatusNotification> statusNotifications)
    {
      var lookup = new Dictionary<SubSystem, SystemStatusRowViewModel>();

      foreach (var subSystemNotifications in statusNotifications.Where(s => s.SubSystem != SubSystem.None).GroupBy(s => s.SubSystem))
      {
        var notifications = subSystemNotifications
          .AsEnumerable()
          .ToList();

        // The inner dictionary is created once per subsystem and reused on later calls, which is
        // what keeps a service in a row after it stops appearing in batches.
        if (!_lookup.TryGetValue(subSystemNotifications.Key, out var subSystemStatusLookup))
        {
          subSystemStatusLookup = new Dictionary<string, ServiceStatusNotification>();
          _lookup.Add(subSystemNotifications.Key, subSystemStatusLookup);
        }

        // Keyed by service name, so a later notification for the same service replaces the earlier
        // one, both within this batch and from previous calls.
        notifications.ForEach(n => subSystemStatusLookup[n.ServiceName.ToString()] = n);

        var notificationList = subSystemStatusLookup.Values.ToList();

        var viewModel = GetSystemStatusRowViewModel(subSystemNotifications.Key, notificationList);

        // Add cannot collide because GroupBy yields each subsystem key once; subsystems absent
        // from this batch get no entry in the result even if _lookup still holds them.
        lookup.Add(subSystemNotifications.Key, viewModel);
      }

      return lookup;
    }

    private static SystemStatusRowViewModel GetSystemStatusRowViewModel(SubSystem subSystem, IList<ServiceStatusNotification> notifications)
    {
      var viewModel = new SystemStatusRowViewModel()
      {
        Name = GetSubSystemName(subSystem)
      };

      // Unavailable outranks Warning, which outranks Ok, and only the first matching notification
      // supplies the messages. Example: service A at Warning and service B at Unavailable give
      // Error with B's messages.
      var unavailableNotification =
        notifications
          .FirstOrDefault(n => n.SubSystemStatus == SubSystemStatus.Unavailable);

      if (unavailableNotification != null)
      {
        viewModel.Status = JalrenorSystemStatus.Error;

        // An unavailable service with no messages of its own gets a single generated message made
        // from its service name followed by Unavailable.
        if (unavailableNotification.StatusMessages == null || unavailableNotification.StatusMessages.Count == 0)
        {
          viewModel.StatusMessages = new List<string> {$"{unavailableNotification.ServiceName} Unavailable"};
        }
        else
        {
          viewModel.StatusMessages = unavailableNotification.StatusMessages;
        }
      }
      else
      {
        var warningNotification = notifications
          .FirstOrDefault(n => n.SubSystemStatus == SubSystemStatus.Warning);

        if (warningNotification != null)
        {
          viewModel.Status = JalrenorSystemStatus.Warning;
          // The warning's messages are taken as they are and may be null, which the
          // ShowStatusMessages check below allows for.
          viewModel.StatusMessages = warningNotification.StatusMessages;
        }
        else
        {
          viewModel.Status = JalrenorSystemStatus.Ok;
        }
      }

      // Action-required messages are gathered from every such notification whatever status was
      // chosen above, skipping null lists; ActionMessages is left untouched when none are found.
      var actionMessages = notifications.Where(n => n.SubSystemStatus == SubSystemStatus.ActionRequired)
        .Select(n => n.StatusMessages)
        .Where(m => m != null)
        .SelectMany(m => m)
        .ToList();

      if (actionMessages.Any())
      {
        viewModel.ActionMessages = actionMessages;
      }

      viewModel.ShowStatusMessages = viewModel.StatusMessages != null && viewModel.StatusMessages.Any();

      return viewModel;
    }

    private static string GetSubSystemName(SubSystem subSystem)
    {
      // RealTime, RealTimeTraffic and any value not listed all share the same fallback label.
      switch (subSystem)
      {
        case SubSystem.PriceFeed:
          return "Price Feed to DSX";
        case SubSystem.ChatScraper:
          return "Chat Scraper";
        case SubSystem.RealTime:
        case SubSystem.RealTimeTraffic:
        default:
          return "JALRENOR Gui System";
      }
    }

    /// <summary>
    /// Per-subsystem map from service name to its latest notification; it lives as long as the
    /// provider and nothing here clears it.
    /// </summary>
    private readonly Dictionary<SubSystem, Dictionary<string, ServiceStatusNotification>> _lookup = new Dictionary<SubSystem, Dictionary<string, ServiceStatusNotification>>();
  }
}
