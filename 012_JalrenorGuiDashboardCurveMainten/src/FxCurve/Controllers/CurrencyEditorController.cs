/*
 * Drives a currency editor view model. Cancel restores Currency from the stored CurrencyCode and
 * hides the editor, while Update stores a new CurrencyCode built from the typed Currency and hides
 * it. Each change of IsVisible drops the previous validation subscription. When the editor is
 * shown, it subscribes afresh, so validation runs only while the editor is visible. Every
 * validation emission recomputes from HasErrors whether Update may execute.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;

[UsedImplicitly]
internal sealed class CurrencyEditorController : ICurrencyEditorController
{
    private readonly IValidationService<CurrencyEditorViewModel> _validationService;
    private readonly CompositeDisposable _disposables = [];

    private CompositeDisposable _changedDisposables;
    private bool _canUpdate;
    private bool _disposed;

    public CurrencyEditorViewModel ViewModel { get; } = new();

    public CurrencyEditorController(IValidationService<CurrencyEditorViewModel> validationService)
    {
        _validationService = validationService;

        ViewModel.CancelCommand = new DelegateCommand(OnCancelCommand);
        // Update starts disabled, because _canUpdate stays false until the first validation result
        // reports no errors.
        ViewModel.UpdateCommand = new DelegateCommand(OnUpdateCommand, () => _canUpdate);

        ViewModel
            .ObservePropertyChanged(vm => vm.IsVisible)
            .Subscribe(_ => OnIsVisible())
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~CurrencyEditorController()
    {
        Dispose(false);
    }

    private void OnIsVisible()
    {
        // This also runs when the editor is hidden, so a hidden editor stops reacting to
        // validation. It also creates _changedDisposables, which is null before the first
        // IsVisible notification.
        ClearSubscriptions();

        if (ViewModel.IsVisible)
        {
            _validationService
                .ObserveValidation(ViewModel)
                .Subscribe(_ => OnCcyValidation())
                .AddTo(_changedDisposables);
        }
    }

    private void OnCcyValidation()
    {
        _canUpdate = !ViewModel.HasErrors;
        // Without this raise, bound controls keep the old enabled state of Update.
        ViewModel.UpdateCommand.RaiseCanExecuteChanged();
    }

    private void OnCancelCommand()
    {
        ViewModel.Currency = ViewModel.CurrencyCode?.Code;
        ViewModel.IsVisible = false;
    }

    private void OnUpdateCommand()
    {
        ViewModel.CurrencyCode = new CurrencyCode(0, ViewModel.Currency, EntityStatus.Changed);
        ViewModel.IsVisible = false;
    }

    private void ClearSubscriptions()
    {
        _changedDisposables?.Dispose();
        _changedDisposables = [];
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// The finalizer path passes false and only sets the flag, so subscriptions are disposed only
    /// through the public Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
            _changedDisposables?.Dispose();
        }

        _disposed = true;
    }
}
