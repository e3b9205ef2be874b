/*
 * Keeps a curve group filter in step with a selector's all-groups flag and the per-item
 * checkboxes, and publishes the result as CurveGroupFilterArgs. RefreshFilterItems must be called
 * with each new item list: it drops earlier subscriptions, wires the all-flag and every item's
 * IsSelected to handlers, and emits an initial filter. Toggling the all-flag sets every item and
 * emits; toggling one item clears the all-flag to null and emits. Both paths end in UpdateFilter,
 * which derives the label and ids from the current selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services
{
    internal sealed class CurveGroupFilterSelectionService : ICurveGroupFilterSelectionService, IDisposable
    {
        /// <summary>
        /// Seeded with null, so a subscriber sees null until the first RefreshFilterItems call,
        /// then the latest args.
        /// </summary>
        private readonly BehaviorSubject<CurveGroupFilterArgs> _filter =
            new BehaviorSubject<CurveGroupFilterArgs>(null);

        public IObservable<CurveGroupFilterArgs> Filter => _filter.AsObservable();

        /// <summary>
        /// True while OnAllItemsSelected sets items in bulk, so the per-item handlers don't fire
        /// once per item and clear the all-flag.
        /// </summary>
        private bool _updatingFromAllItemsSelected;
        private CompositeDisposable _disposables;

        public void RefreshFilterItems(
            ICurveGroupSelector curveGroupSelector,
            IList<SelectableCurveGroupItem> filterItems)
        {
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            // Null values are filtered out, so the null written by OnItemSelected does not
            // re-enter OnAllItemsSelected.
            curveGroupSelector.ObservePropertyChanged(vm => vm.AllCurveGroupsSelected)
                .Where(vm => vm.AllCurveGroupsSelected.HasValue)
                .Select(vm => vm.AllCurveGroupsSelected.Value)
                .Subscribe(value => OnAllItemsSelected(filterItems, value))
                .AddTo(_disposables);

            foreach (var cg in filterItems)
            {
                cg.ObservePropertyChanged(vm => vm.IsSelected)
                .Where(_ => !_updatingFromAllItemsSelected)
                .Subscribe(_ => OnItemSelected(curveGroupSelector, filterItems))
                .AddTo(_disposables);
            }

            UpdateFilter(filterItems, curveGroupSelector.AllCurveGroupsSelected.GetValueOrDefault());
        }

        private void OnAllItemsSelected(
            IList<SelectableCurveGroupItem> filterItems,
            bool allItemsSelected)
        {
            _updatingFromAllItemsSelected = true;
            foreach (var item in filterItems)
            {
                item.IsSelected = allItemsSelected;
            }
            _updatingFromAllItemsSelected = false;

            UpdateFilter(filterItems, allItemsSelected);
        }

        private void OnItemSelected(ICurveGroupSelector curveGroupSelector, IList<SelectableCurveGroupItem> filterItems)
        {
            curveGroupSelector.AllCurveGroupsSelected = null;
            UpdateFilter(filterItems);
        }

        private void UpdateFilter(IList<SelectableCurveGroupItem> filterItems, bool allItemsSelected = false)
        {
            var filterText = GetFilterText(filterItems, allItemsSelected);

            var selectedIds = filterItems.Where(item => item.IsSelected)
                .Select(item => item.Id)
                .ToList();

            // An empty selection means no restriction: with items A, B, C and none selected, ids
            // become [A, B, C] and the label is ALL CURVE GROUPS.
            var curveGroupIds = selectedIds.Count > 0
                ? selectedIds
                : filterItems.Select(item => item.Id).ToList();

            var args = new CurveGroupFilterArgs(filterText, curveGroupIds);
            _filter.OnNext(args);
        }

        private static string GetFilterText(IEnumerable<SelectableCurveGroupItem> filterItems, bool allItemsSelected)
        {
            if (allItemsSelected)
            {
                return "ALL CURVE GROUPS";
            }

            var selected = filterItems.Where(i => i.IsSelected).ToList();
            // One selected item shows its own text; two or more show MULTIPLE.
            if (selected.Count == 1)
            {
                return selected[0].DisplayText;
            }

            if (selected.Count > 0)
            {
                return "MULTIPLE";
            }

            return "ALL CURVE GROUPS";
        }

        #region idisposable
        private bool _disposed;

        [ExcludeFromCodeCoverage]
        ~CurveGroupFilterSelectionService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls return here; the subscriptions are released only on the Dispose path,
            // not from the finalizer.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposables?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}
