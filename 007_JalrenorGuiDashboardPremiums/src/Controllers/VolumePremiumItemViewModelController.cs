/*
 * Gives a volume premium row its behaviour. The constructor creates the view model, attaches
 * delete and undo-delete commands, and subscribes to the view model's property changes. Changes to
 * the threshold or margins of a row that has a model recompute IsDirty by comparing against that
 * model. Changes to the threshold, margins, duplicate flag or deleted flag revalidate the row
 * through the injected service. Every subscription sits in one CompositeDisposable, which Dispose
 * releases.
 */
using System.Diagnostics.CodeAnalysis;
using DJMJ.Extensions.DependencyInjection.Property.Library;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Premiums.Services;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.Premiums.Controllers;

public interface IVolumePremiumItemViewModelController : IDisposable
{
    public VolumePremiumItemViewModel ViewModel { get; }
}

internal sealed class VolumePremiumItemViewModelController : IVolumePremiumItemViewModelController
{
    /// <summary>
    /// Collects every constructor subscription so that they can all be disposed together.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    private bool _disposed;

    public VolumePremiumItemViewModelController()
    {
        ViewModel = new VolumePremiumItemViewModel(this);
        // Delete only flags the row, and undo clears that flag. The can-execute lambda is
        // re-evaluated whenever CanDelete changes.
        ViewModel.DeleteCommand = new DelegateCommand(() => ViewModel.IsDeleted = true, () => ViewModel.CanDelete);
        ViewModel.UndoDeleteCommand = new DelegateCommand(() => ViewModel.IsDeleted = false);

        ViewModel
            .ObservePropertiesChanged(
                [
                    vm => vm.IsDuplicate,
                    vm => vm.IsDeleted
                ])
            .Subscribe(_ => ValidateRow())
            .AddTo(_disposables);

        // New rows and rows without a model are filtered out, because CalculateIsDirty
        // dereferences Model().
        ViewModel
            .ObservePropertyChanged(vm => vm.Threshold)
            .Where(vm => !vm.NewRecord && vm.Model() != null)
            .Subscribe(_ => CalculateIsDirty())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertiesChanged(
                [
                    vm => vm.BidMargin,
                    vm => vm.AskMargin
                ])
            .Where(vm => !vm.NewRecord && vm.Model() != null)
            .Subscribe(_ => CalculateIsDirty())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertyChanged(vm => vm.Threshold)
            .Subscribe(_ => ValidateRow())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertiesChanged(
                [
                    vm => vm.BidMargin,
                    vm => vm.AskMargin
                ])
            .Subscribe(_ => ValidateRow())
            .AddTo(_disposables);

        // Signals bound controls to re-query CanDelete on the delete command.
        ViewModel
            .ObservePropertyChanged(vm => vm.CanDelete)
            .Subscribe(vm => vm.DeleteCommand.RaiseCanExecuteChanged())
            .AddTo(_disposables);
    }


    [ExcludeFromCodeCoverage]
    ~VolumePremiumItemViewModelController()
    {
        Dispose(false);
    }


    /// <summary>
    /// Filled in by property injection after construction. It must be set before any observed
    /// property changes, because ValidateRow uses it.
    /// </summary>
    [Inject]
    public IPremiumRowValidationService PremiumRowValidationService { get; set; } = null!;
    public VolumePremiumItemViewModel ViewModel { get; }

    private void CalculateIsDirty()
    {
        // Unlike the validity row, Threshold is compared directly with ThresholdInUoM and no unit
        // conversion is applied. Margins use double.Equals, so NaN matches NaN.
        if (ViewModel.Threshold != ViewModel.Model().ThresholdInUoM ||
            !ViewModel.BidMargin.Equals(ViewModel.Model().BidMargin) ||
            !ViewModel.AskMargin.Equals(ViewModel.Model().AskMargin))
        {
            ViewModel.IsDirty = true;
            return;
        }

        ViewModel.IsDirty = false;
    }

    private void ValidateRow() => PremiumRowValidationService.ValidateRow(ViewModel);

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Repeat calls do nothing. A finalizer call skips disposing the subscriptions.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;
        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}
