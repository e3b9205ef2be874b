/*
 * Drives the help view model. A subscription copies the release-notes provider's scratch pad help
 * address into DisplayUri whenever ShowHelp becomes true, and the close command sets ShowHelp back
 * to false. The subscription lives in a CompositeDisposable that Dispose releases.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Services;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controllers;

public sealed class ScratchPadHelpController : IScratchPadHelpController
{
    private readonly IReleaseNotesUriProvider _releaseNotesUriProvider;

    private readonly CompositeDisposable _disposables = new();

    private bool _disposed;

    public ScratchPadHelpViewModel ViewModel { get; } = new();

    public ScratchPadHelpController(IReleaseNotesUriProvider releaseNotesUriProvider)
    {
        _releaseNotesUriProvider = releaseNotesUriProvider;
        ViewModel.CloseHelpCommand = new DelegateCommand(OnCancelHelp);
        // The Where filter keeps only changes that leave ShowHelp true, so opening help loads the
        // address while closing through OnCancelHelp does nothing here.
        ViewModel.ObservePropertyChanged(vm => vm.ShowHelp)
                 .Where(vm => vm.ShowHelp)
                 .Subscribe(_ => OnShowHelp())
                 .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~ScratchPadHelpController()
    {
        Dispose(false);
    }

    private void OnShowHelp()
    {
        // With no help address, DisplayUri keeps whatever value it already had.
        if (_releaseNotesUriProvider.ScratchPadHelpUri == null)
            return;

        ViewModel.DisplayUri = _releaseNotesUriProvider.ScratchPadHelpUri;
    }

    private void OnCancelHelp()
    {
        ViewModel.ShowHelp = false;
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// The _disposed flag makes repeated calls do nothing; the finalizer passes false and so leaves
    /// the managed subscriptions alone.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
            _disposables.Dispose();

        _disposed = true;
    }
}
