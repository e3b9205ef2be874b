/*
 * Builds the list of curve rows awaiting approval from three feeds: manual price curve
 * definitions, formula price curve definitions and FX curve definitions. Nothing is built until
 * the control service reports a non-null user list. After that, each new set of definitions
 * becomes rows, and rows already held by the data source are reused and updated. The combined list
 * is sorted, filtered to outstanding statuses and emitted. Price definition lists are fetched on
 * the task pool scheduler, and all feeds are handled on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using DynamicData;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services
{
    internal class CurveApprovalItemsProvider : ICurveApprovalItemsProvider
    {
        private readonly ICurveControlService _curveControlService;
        private readonly IManualPriceCurveDefinitionProvider _curveDefinitionProvider;
        private readonly IFormulaPriceCurveDefinitionProvider _formulaPriceCurveDefinitionProvider;
        private readonly IServiceFactory<ICurveApprovalItemController> _factory;
        private readonly ISchedulerProvider _schedulerProvider;

        public CurveApprovalItemsProvider(ICurveControlService curveControlService, IManualPriceCurveDefinitionProvider curveDefinitionProvider, IFormulaPriceCurveDefinitionProvider formulaPriceCurveDefinitionProvider, IServiceFactory<ICurveApprovalItemController> factory, ISchedulerProvider schedulerProvider)
        {
            _curveControlService = curveControlService;
            _curveDefinitionProvider = curveDefinitionProvider;
            _formulaPriceCurveDefinitionProvider = formulaPriceCurveDefinitionProvider;
            _factory = factory;
            _schedulerProvider = schedulerProvider;
        }

        /// <summary>
        /// Only the first non-null user list starts the build. Take(1) ends the outer sequence and
        /// Switch keeps the single inner feed running, so later user updates do not restart it.
        /// </summary>
        public IObservable<List<CurveApprovalItem>> CurveApprovalItems(ICurveApprovalItemsDataSource dataSource)
        {
            return _curveControlService.Users
                .Where(u => u is not null)
                .Take(1)
                .Select(_ => CurveApprovalItemsObservable(dataSource))
                .Switch();
        }

        /// <summary>
        /// `sent` is created per call, so each subscriber keeps its own record of rows already
        /// emitted. Every source starts with an empty list so CombineLatest can emit before any
        /// definitions arrive, which makes the first outputs empty lists. Manual and formula rows
        /// are joined before being paired with FX rows.
        /// </summary>
        private IObservable<List<CurveApprovalItem>> CurveApprovalItemsObservable(ICurveApprovalItemsDataSource dataSource)
        {
            var sent = new HashSet<CurveApprovalItem>();
            return ManualCurveApprovalItems(dataSource)
                .CombineLatest(FormulaCurveApprovalItems(dataSource), (manual, formula) => manual.Concat(formula))
                .StartWith(Enumerable.Empty<CurveApprovalItem>())
                .CombineLatest(FxCurveApprovalItems(), SortCurveApprovalItems)
                .Select(items => items.ConvertAll(item => NotYetSent(item, sent, dataSource)));
        }

        /// <summary>
        /// A source that did not change sends its earlier rows again, and the refresh disposes the
        /// rows it is given that were sent before; such a row is swapped for the data source's row of
        /// the same curve.
        /// </summary>
        private CurveApprovalItem NotYetSent(CurveApprovalItem item, HashSet<CurveApprovalItem> sent, ICurveApprovalItemsDataSource dataSource)
        {
            // HashSet.Add returns false when an equal row was emitted before; a first-time row
            // passes through unchanged.
            if (sent.Add(item))
            {
                return item;
            }

            // A repeated row is replaced by a fresh copy of the data source row with the same id.
            // If there is no such row, or the copy is already in the set, the original is
            // returned.
            return TryGetExitingItem(dataSource, item.Id, out var copy) && sent.Add(copy) ? copy : item;
        }

        private IObservable<IEnumerable<CurveApprovalItem>> ManualCurveApprovalItems(ICurveApprovalItemsDataSource dataSource)
        {
            // Null definition lists are dropped and do not clear the rows. The leading empty list
            // lets the combined feed emit before the first load.
            return _curveDefinitionProvider.PriceCurveDefinitions(_schedulerProvider.TaskPool)
                .Where(curves => curves is not null)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Do(_ =>
                {
                })
                .Select(curves => GetPriceCurveApprovalItems(curves.ToList(), CurveApprovalItemType.Manual, dataSource))
                .StartWith(Enumerable.Empty<CurveApprovalItem>());
        }

        private IObservable<IEnumerable<CurveApprovalItem>> FormulaCurveApprovalItems(ICurveApprovalItemsDataSource dataSource)
        {
            // Same pipeline as the manual feed, with rows typed as Calculated.
            return _formulaPriceCurveDefinitionProvider.PriceCurveDefinitions(_schedulerProvider.TaskPool)
                .Where(curves => curves is not null)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Do(_ =>
                {
                })
                .Select(curves => GetPriceCurveApprovalItems(curves.ToList(), CurveApprovalItemType.Calculated, dataSource))
                .StartWith(Enumerable.Empty<CurveApprovalItem>());
        }

        private IObservable<IEnumerable<CurveApprovalItem>> FxCurveApprovalItems()
        {
            // FX rows never consult the data source, so each emission rebuilds every draft FX
            // curve as a new row at ApprovalRequired.
            return _curveControlService.FxCurveDefinitions
                .Where(fx => fx is not null)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Select(GetFxCurveApprovalItems)
                .StartWith(Enumerable.Empty<CurveApprovalItem>());
        }

        private IEnumerable<CurveApprovalItem> GetPriceCurveApprovalItems(IList<PriceCurveDefinition> priceCurveDefinitions, CurveApprovalItemType curveApprovalItemType, ICurveApprovalItemsDataSource dataSource)
        {
            var items = new List<CurveApprovalItem>();
            foreach (var priceCurveDefinition in priceCurveDefinitions)
            {
                // A definition that already has a row in the data source works on a copy of that
                // row. A definition without one becomes a new row only if its status is a draft
                // status.
                if (TryGetExitingItem(dataSource, priceCurveDefinition.Id, out var item))
                {
                    // Once the definition is Active again, a pending item moves to its outcome.
                    // For example, ApprovalPending becomes Approved and RejectionPending becomes
                    // Rejected.
                    if (priceCurveDefinition.Status == EntityStatus.Active && !ApprovalCompleted(item.Status) && TryGetCompletedApprovalStatus(item, out var updatedStatus))
                    {
                        // The item has completed the approval process
                        item.Status = updatedStatus;
                        item.ActionType = CurveApprovalActionType.None;
                        item.IsReadOnly = true;
                        item.HasChanged = false;
                    }
                    
                    // An existing row is returned only while its definition is in a draft status,
                    // and its action type is taken from that status. A definition back at Active
                    // therefore yields no row. Example: definition PendingUpdate with row
                    // ApprovalPending gives action Update, and the row is kept.
                    if (TryGetDraftActionType(priceCurveDefinition.Status, out var actionType))
                    {
                        // The item is a draft item being modified or deleted
                        item.ActionType = actionType;
                        item.ItemType = curveApprovalItemType;

                        // Rows whose approval already finished (Approved, Rejected, Deleted,
                        // Cancelled or Completed) are left out even while the definition is still
                        // a draft.
                        if (!ApprovalCompleted(item.Status) && item.Status != CurveApprovalStatus.Completed)
                        {
                            items.Add(item);
                        }
                    }
                }
                else if (TryGetDraftActionType(priceCurveDefinition.Status, out var draftActionType))
                {
                    // The item is a new draft item
                    items.Add(GetCurveApprovalItem(priceCurveDefinition.Id, curveApprovalItemType, draftActionType, priceCurveDefinition.Name, priceCurveDefinition.ActionedByUserId));
                }
            }

            return items;
        }

        /// <summary>
        /// Returns false when the data source has no item list or no row with that id; the first
        /// row with a matching id is used. On a match it asks the factory for a controller and
        /// copies eight display and state fields into that controller's view model.
        /// </summary>
        private bool TryGetExitingItem(ICurveApprovalItemsDataSource dataSource, int curveId, out CurveApprovalItem item)
        {
            var existing = dataSource.Items()?.FirstOrDefault(i => i.Id == curveId);
            if (existing is null)
            {
                item = null;
                return false;
            }

            item = _factory.Create().ViewModel;
            item.Id = existing.Id;
            item.CurveName = existing.CurveName;
            item.ActionedByUserName = existing.ActionedByUserName;
            item.ItemType = existing.ItemType;
            item.Status = existing.Status;
            item.ActionType = existing.ActionType;
            item.HasChanged = existing.HasChanged;
            item.IsReadOnly = existing.IsReadOnly;
            return true;
        }

        private IEnumerable<CurveApprovalItem> GetFxCurveApprovalItems(IList<FxCurveDefinition> fxCurveDefinitions)
        {
            var items = new List<CurveApprovalItem>();
            foreach (var fxCurveDefinition in fxCurveDefinitions)
            {
                if (TryGetDraftActionType(fxCurveDefinition.Status, out var actionType))
                {
                    items.Add(GetCurveApprovalItem(fxCurveDefinition.Id, CurveApprovalItemType.Fx, actionType, fxCurveDefinition.Name, fxCurveDefinition.ActionedByUserId));
                }
            }

            return items;
        }

        private CurveApprovalItem GetCurveApprovalItem(int id, CurveApprovalItemType itemType, CurveApprovalActionType actionType, string name, int? userId)
        {
            // The user name is null when userId is null or matches no user in the snapshot.
            var userName = _curveControlService.GetUsersSnapshot().ToList().Where(u => u.Id ==  userId).Select(u => u.DisplayName).FirstOrDefault();
            var item = _factory.Create().ViewModel;
            item.Id = id;
            item.CurveName = name;
            item.ActionedByUserName = userName;
            item.ItemType = itemType;
            // New rows always start at ApprovalRequired. HasChanged and IsReadOnly keep the view
            // model's defaults.
            item.Status = CurveApprovalStatus.ApprovalRequired;
            item.ActionType = actionType;
            return item;
        }

        /// <summary>
        /// Maps each pending status to its outcome, and ApprovalRequired to Completed. Any other
        /// status returns false and leaves updated equal to the current status.
        /// </summary>
        private static bool TryGetCompletedApprovalStatus(CurveApprovalItem item, out CurveApprovalStatus updated)
        {
            updated = item.Status;
            switch (item.Status)
            {
                case CurveApprovalStatus.ApprovalPending:
                    updated = CurveApprovalStatus.Approved;
                    return true;
                case CurveApprovalStatus.DeletionPending:
                    updated = CurveApprovalStatus.Deleted;
                    return true;
                case CurveApprovalStatus.RejectionPending:
                    updated = CurveApprovalStatus.Rejected;
                    return true;
                case CurveApprovalStatus.ApprovalRequired:
                    updated = CurveApprovalStatus.Completed;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// PendingNew, PendingUpdate and DeleteDraft are the draft statuses and give Create, Update
        /// and Delete. Any other status gives None and false.
        /// </summary>
        private static bool TryGetDraftActionType(EntityStatus status, out CurveApprovalActionType actionType)
        {
            switch (status)
            {
                case EntityStatus.PendingNew:
                    actionType = CurveApprovalActionType.Create;
                    return true;
                case EntityStatus.PendingUpdate:
                    actionType = CurveApprovalActionType.Update;
                    return true;
                case EntityStatus.DeleteDraft:
                    actionType = CurveApprovalActionType.Delete;
                    return true;
                default:
                    actionType = CurveApprovalActionType.None;
                    return false;
            }
        }

        /// <summary>
        /// Manual and formula rows are sorted together by curve name and placed ahead of the FX
        /// rows, which are sorted separately. So a manual row named "B" comes before an FX row
        /// named "A". Both groups drop rows whose status is not outstanding.
        /// </summary>
        private static List<CurveApprovalItem> SortCurveApprovalItems(IEnumerable<CurveApprovalItem> manualCurveItems, IEnumerable<CurveApprovalItem> fxCurveItems)
        {
            var items = new List<CurveApprovalItem>();
            var manualItems = manualCurveItems.ToList().OrderBy(i => i.CurveName).Where(i => ApprovalOutstanding(i.Status));
            var fxItems = fxCurveItems.ToList().OrderBy(i => i.CurveName).Where(i => ApprovalOutstanding(i.Status));
            items.AddRange(manualItems);
            items.AddRange(fxItems);
            return items;
        }

        private static bool ApprovalOutstanding(CurveApprovalStatus status) => status.In(CurveApprovalStatus.ApprovalRequired, CurveApprovalStatus.ApprovalPending, CurveApprovalStatus.DeletionPending, CurveApprovalStatus.RejectionPending);

        /// <summary>
        /// Completed itself is not in this set, so callers check it separately.
        /// </summary>
        private static bool ApprovalCompleted(CurveApprovalStatus status) => status.In(CurveApprovalStatus.Approved, CurveApprovalStatus.Rejected, CurveApprovalStatus.Deleted, CurveApprovalStatus.Cancelled);
    }
}
