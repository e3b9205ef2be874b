/*
 * Turns a stream of status-item lists into an observable that emits one matching draft item and
 * then completes. Each public method picks a matcher: a pending draft linked to an active curve by
 * id, the current user's draft with a given id, or the current user's draft whose parsed name
 * equals a curve name. DraftItemObservable runs the matcher on every incoming list, skips lists
 * where it returns null, and stops at the first hit.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    using System.Reactive.Linq;
    using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
    using Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    class DraftCurveItemMatchingService : IDraftCurveItemMatchingService
    {
        public IObservable<PriceCurveDefinitionStatusItem> ActiveCurveMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, int curveId)
        {
            return DraftItemObservable(items, GetActiveDraft, curveId);
        }
        
        public IObservable<PriceCurveDefinitionStatusItem> ExistingDraftMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, int curveId)
        {
            return DraftItemObservable(items, GetExistingDraft, curveId);
        }

        public IObservable<PriceCurveDefinitionStatusItem> NewCurveMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, string curveName)
        {
            return DraftItemObservable(items, GetNewCurveDraft, curveName);
        }

        private static IObservable<PriceCurveDefinitionStatusItem> DraftItemObservable<T>(IObservable<IList<PriceCurveDefinitionStatusItem>> items, 
            Func<IList<PriceCurveDefinitionStatusItem>, T, PriceCurveDefinitionStatusItem> factory, T param)
        {
            return Observable.Create<PriceCurveDefinitionStatusItem>(obs =>
            {
                // The source's own completion is not forwarded, so if no list ever matches, the
                // result neither emits nor completes.
                var disposable = items.Select(i => factory(i, param)).Where(draft => draft != null).Subscribe(draft =>
                {
                    obs.OnNext(draft);
                    // Completing right after the first match means any later lists are ignored.
                    obs.OnCompleted();
                }, obs.OnError);

                // Disposing the result unsubscribes from the source lists.
                return () => { disposable.Dispose(); };
            });
        }
        
        private static PriceCurveDefinitionStatusItem GetActiveDraft(IList<PriceCurveDefinitionStatusItem> items, int id)
        {
            // This is a two-step lookup: the active item pending approval names its draft through
            // PendingCurveId. For example, active item 5 with PendingCurveId 12 returns the
            // current user's draft whose Id is 12.
            var activeCurve = items.FirstOrDefault(i => i.IsActivePendingApproval && i.Id == id);

            return activeCurve == null ? null : items.FirstOrDefault(i => i.IsDraftCurrentUser && i.Id == activeCurve.CurveDefinition.PendingCurveId);
        }
        
        private static PriceCurveDefinitionStatusItem GetExistingDraft(IList<PriceCurveDefinitionStatusItem> items, int id)
        {
            return items.FirstOrDefault(i => i.IsDraftCurrentUser && i.Id == id);
        }

        private static PriceCurveDefinitionStatusItem GetNewCurveDraft(IList<PriceCurveDefinitionStatusItem> items, string curveName)
        {
            return items.FirstOrDefault(i => i.IsDraftCurrentUser && DraftCurveNameMatchesActive(curveName, i.Name));
        }

        private static bool DraftCurveNameMatchesActive(string curveName, string item)
        {
            // The name matches only if TryParseDraft extracts an active-curve name and that name
            // equals curveName exactly, with a case-sensitive invariant comparison.
            return CurveNameUtils.TryParseDraft(item, out string activeCurveName) && activeCurveName.Equals(curveName, StringComparison.InvariantCulture);
        }
    }
}
