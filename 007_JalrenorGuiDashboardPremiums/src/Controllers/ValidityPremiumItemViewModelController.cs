/*
 * Gives a validity premium row its behaviour. The constructor creates the view model, attaches
 * delete and undo-delete commands, and subscribes to the view model's property changes. A
 * Threshold edit is multiplied by 60 into ThresholdInSecs. Changes to the seconds value or to the
 * margins of a row that has a model recompute IsDirty. Changes to the threshold, margins,
 * duplicate flag or deleted flag revalidate the row through the injected service. Every
 * subscription is kept in one CompositeDisposable, which Dispose releases.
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

public interface IValidityPremiumItemViewModelController : IDisposable
{
    public ValidityPremiumItemViewModel ViewModel { get; }
}

internal sealed class ValidityPremiumItemViewModelController : IValidityPremiumItemViewModelController
{
    /// <summary>
    /// Holds every subscription made in the constructor, so a single Dispose detaches them all
    /// together.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    private bool _disposed;

    public ValidityPremiumItemViewModelController()
    {
        ViewModel = new ValidityPremiumItemViewModel(this);
        // Deleting only sets IsDeleted, so the row can be restored by undo. The second lambda is
        // the can-execute check, which is re-run when CanDelete changes.
        ViewModel.DeleteCommand = new DelegateCommand(() => ViewModel.IsDeleted = true, () => ViewModel.CanDelete);
        ViewModel.UndoDeleteCommand = new DelegateCommand(() => ViewModel.IsDeleted = false);

        // For example, a Threshold of 5 gives a ThresholdInSecs of 300. That change then triggers
        // the dirty check below, which compares seconds rather than Threshold.
        ViewModel
            .ObservePropertyChanged(vm => vm.Threshold)
            .Subscribe(vm => vm.ThresholdInSecs = vm.Threshold * 60)
            .AddTo(_disposables);

        ViewModel
            .ObservePropertiesChanged(
                [
                    vm => vm.IsDuplicate,
                    vm => vm.IsDeleted
                ])
            .Subscribe(_ => ValidateRow())
            .AddTo(_disposables);

        // Skips new rows and rows without a model, because CalculateIsDirty reads fields from
        // Model().
        ViewModel
            .ObservePropertyChanged(vm => vm.ThresholdInSecs)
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

        // Raising CanExecuteChanged makes bound controls run the CanDelete check again.
        ViewModel
            .ObservePropertyChanged(vm => vm.CanDelete)
            .Subscribe(vm => vm.DeleteCommand.RaiseCanExecuteChanged())
            .AddTo(_disposables);
    }


    [ExcludeFromCodeCoverage]
    ~ValidityPremiumItemViewModelController()
    {
        Dispose(false);
    }

    /// <summary>
    /// Filled in by property injection after construction. ValidateRow calls it, so it must be set
    /// before any observed property changes.
    /// </summary>
    [Inject]
    public IPremiumRowValidationService PremiumRowValidationService { get; set; } = null!;

    public ValidityPremiumItemViewModel ViewModel { get; }

    private void CalculateIsDirty()
    {
        // Any one difference from the model marks the row dirty. Margins are compared with
        // double.Equals, so two NaN values count as equal.
        if (ViewModel.ThresholdInSecs != ViewModel.Model().ThresholdInSeconds ||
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
    /// The _disposed flag makes repeat calls do nothing. The finalizer passes false, so it never
    /// touches the managed subscriptions.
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
