/*
 * Turns edited curve publisher view models into admin actions and runs them as one operation.
 * Update splits the list: non-child rows with a changed publisher become AssumeCurveOwnership
 * actions, other rows with any change become SetCurvePublishingControls actions, and each group
 * goes to its own action service. The two results are merged into one AdminApiActionCompleted that
 * carries a warning if either side reported one. Each built action is logged with the stored price
 * setting beside the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.ServiceContracts;
using ILogger = Jalrenor.ServiceContracts.ILogger;

namespace Jalrenor.Gui.CurveSettings.Services
{
    internal class CurveSettingsUpdateService : ICurveSettingsUpdateService
    {
        private readonly IAssumeCurveOwnershipActionService _assumeCurveOwnership;
        private readonly ISetCurvePublishingControlsActionService _setCurvePublishingControls;
        private readonly ILogger _log;

        public CurveSettingsUpdateService(
            IAssumeCurveOwnershipActionService assumeCurveOwnership,
            ISetCurvePublishingControlsActionService setCurvePublishingControls,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _assumeCurveOwnership = assumeCurveOwnership;
            _setCurvePublishingControls = setCurvePublishingControls;
        }
        public IObservable<AdminApiActionCompleted> Update(IList<CurvePublisherViewModel> curvePublishers, IScheduler scheduler)
        {
            // ToList runs the Select now, so the actions are built and logged when Update is
            // called, not when the result is subscribed.
            var changedCurvePublishers = curvePublishers.Where(p => p.PublisherChanged && !p.IsChild)
                .Select(GetAssumeCurveOwnership).ToList();

            // Rows with PublisherChanged are left out here even when HasChanged is set, and a
            // child row with a changed publisher matches neither filter, so it produces no action.
            var changedCurveSettings = curvePublishers.Where(p => !p.PublisherChanged && p.HasChanged)
                .Select(GetSetCurvePublishingControls).ToList();

            // An empty group is replaced by an already-completed default result, because
            // CombineLatest emits only after both sources have produced a value.
            var assumedCurvesAction = changedCurvePublishers.Count > 0
                ? _assumeCurveOwnership.Update(changedCurvePublishers, scheduler)
                : Observable.Return(new AdminApiActionCompleted());

            var settingsChangesAction = changedCurveSettings.Count > 0
                ? _setCurvePublishingControls.Update(changedCurveSettings, scheduler)
                : Observable.Return(new AdminApiActionCompleted());

            // Observable.Create defers the merge until subscription, while the action service
            // Update calls above have already been made.
            return Observable.Create<AdminApiActionCompleted>(obs =>
            {
                // Take(1) completes the returned sequence after the first combined result;
                // disposing the outer subscription disposes this inner one.
                var disposable = assumedCurvesAction
                    .CombineLatest(settingsChangesAction, GetCombinedActionCompleted)
                    .Take(1)
                    .Subscribe(obs.OnNext, obs.OnError, obs.OnCompleted);

                return () => { disposable.Dispose(); };
            });
        }

        /// <summary>
        /// The first warning wins: if both the ownership and the controls actions warn, only the
        /// ownership warning from action1 is kept.
        /// </summary>
        private static AdminApiActionCompleted GetCombinedActionCompleted(AdminApiActionCompleted action1,
            AdminApiActionCompleted action2)
        {
            if (action1.CompletedWithWarnings)
            {
                return new AdminApiActionCompleted(action1.WarningMessage);
            }

            if (action2.CompletedWithWarnings)
            {
                return new AdminApiActionCompleted(action2.WarningMessage);
            }

            return new AdminApiActionCompleted();
        }
        private AssumeCurveOwnership GetAssumeCurveOwnership(CurvePublisherViewModel curvePublisher)
        {
            var targetType = GetActionTargetType(curvePublisher);
            var curveId = GetCurveId(curvePublisher);

            // The ownership action also carries the new publisher id and the inherit-margins flag,
            // which SetCurvePublishingControls lacks.
            var assumeCurveOwnership = new AssumeCurveOwnership(
                targetType,
                curveId,
                curvePublisher.PublicationDetails().CurrentPublisherId,
                curvePublisher.InheritMargins,
                curvePublisher.IsPublishable,
                curvePublisher.IsTradeable,
                curvePublisher.IsExternallySourced,
                curvePublisher.IsVisible,
                curvePublisher.ExternallySourcedInactivityTimeoutMinutes);

            var logMessage = GetLogMessage(nameof(AssumeCurveOwnership), curveId, curvePublisher.PublicationDetails().PriceCurveSetting, curvePublisher);
            _log.Info(logMessage);

            return assumeCurveOwnership;
        }

        /// <summary>
        /// The original may be null, in which case its fields print empty; the update part shows
        /// the publisher's display name while the original shows its id.
        /// </summary>
        private static string GetLogMessage(string actionTypeName, int curveId, DataContracts.Curve.PriceCurveSetting original, CurvePublisherViewModel latest)
        {
            return $"[{actionTypeName} , " +
                $"Id {curveId}] - " +
                $"Original [Publisher {original?.PublisherId}, " +
                $"IsExternallySourced {original?.IsExternallySourced}, " +
                $"IsPublishable {original?.IsPublishable}, " +
                $"IsTradeable {original?.IsTradeable}], " +
                $"Update [Publisher {latest.PublisherName}, " +
                $"IsExternallySourced {latest.IsExternallySourced}, " +
                $"IsPublishable {latest.IsPublishable}, " +
                $"IsTradeable {latest.IsTradeable}]";
        }


        private SetCurvePublishingControls GetSetCurvePublishingControls(CurvePublisherViewModel curvePublisher)
        {
            var targetType = GetActionTargetType(curvePublisher);
            var curveId = GetCurveId(curvePublisher);

            var setPublishingControls = new SetCurvePublishingControls(
                    targetType,
                    curveId,
                    curvePublisher.IsPublishable,
                    curvePublisher.IsTradeable,
                    curvePublisher.IsVisible,
                    curvePublisher.IsExternallySourced,
                    curvePublisher.ExternallySourcedInactivityTimeoutMinutes);

            var logMessage = GetLogMessage(nameof(SetCurvePublishingControls), curveId, curvePublisher.PublicationDetails().PriceCurveSetting, curvePublisher);
            _log.Info(logMessage);

            return setPublishingControls;
        }

        /// <summary>
        /// Any publisher type other than PriceCurve maps to FxCurve; GetCurveId follows the same
        /// split to pick the matching id.
        /// </summary>
        private static ActionTargetType GetActionTargetType(CurvePublisherViewModel curvePublisher)
        {
            return curvePublisher.PublisherType == CurvePublisherType.PriceCurve
                ? ActionTargetType.PriceCurve
                : ActionTargetType.FxCurve;
        }

        private static int GetCurveId(CurvePublisherViewModel curvePublisher)
        {
            return curvePublisher.PublisherType == CurvePublisherType.PriceCurve
                ? curvePublisher.PublicationDetails().PriceCurveId
                : curvePublisher.PublicationDetails().FxCurveId;
        }
    }
}
