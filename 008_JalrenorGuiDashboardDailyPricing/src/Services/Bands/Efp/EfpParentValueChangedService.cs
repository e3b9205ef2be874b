/*
 * Pushes EFP edits from parent rows down to their children. It watches EfpMonthItem and EfpValue
 * on every row's narrative and keeps only changes from rows whose narrative is a parent. Each such
 * change is paired with the latest snapshot of all rows and handed to the injected update service.
 * That service must be injected before SubscribeUpdates runs. As with the other band services,
 * only one subscription is held at a time.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp
{
    internal sealed class EfpParentValueChangedService : IEfpParentValueChangedService, IDisposable
    {
        private readonly SerialDisposable _disposable = new SerialDisposable();
        private bool _disposed;

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~EfpParentValueChangedService()
        {
            Dispose(false);
        }

        [Inject]
        public IEfpUpdateChildrenFromParentService EfpUpdateChildrenFromParentService { get; set; }

        public void SubscribeUpdates(IObservable<IChangeSet<DailyPriceRowViewModel>> dailyPrices)
        {
            // Snapshot of the whole row list, re-emitted on every change set.
            IObservable<IReadOnlyCollection<DailyPriceRowViewModel>> rows = dailyPrices.ToCollection(); 
            // IsParent is checked when each change arrives, so edits on non-parent rows are
            // dropped here.
            IObservable<DailyPriceRowViewModel> monthParentValueChanged = dailyPrices
                .WhenPropertyChanged(vm => vm.EfpNarrative.EfpMonthItem)
                .Where(o => o.Sender.EfpNarrative.IsParent)
                .Select(o => o.Sender);

            IObservable<DailyPriceRowViewModel> valueParentValueChanged = dailyPrices
                .WhenPropertyChanged(vm => vm.EfpNarrative.EfpValue)
                .Where(o => o.Sender.EfpNarrative.IsParent)
                .Select(o => o.Sender);

            // Month and value edits feed one stream, so either kind triggers the same child
            // update.
            IObservable<DailyPriceRowViewModel> parentValueChanged =
                monthParentValueChanged.Merge(valueParentValueChanged);

            // CombineLatest emits nothing until both a row snapshot and a parent change exist.
            // After that it also re-emits on each new snapshot. For example, adding a row after a
            // parent edit calls the update again with that last parent and the new list.
            _disposable.Disposable = rows.CombineLatest(parentValueChanged, (rows, p) => new { Rows = rows, Parent = p })
                .Subscribe(value =>
                {
                    EfpUpdateChildrenFromParentService.UpdateEfpChildrenFromParent(value.Parent.EfpNarrative, value.Rows);
                });
        }

        public void UnsubscribeUpdates()
        {
            // Stops propagation to children, and a later SubscribeUpdates starts it again.
            _disposable.Disposable?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}
