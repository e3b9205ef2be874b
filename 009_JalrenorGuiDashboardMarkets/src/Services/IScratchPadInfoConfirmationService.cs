/*
 * Confirmation streams and actions for scratch-pad navigation and help. Disposable.
 */
namespace Jalrenor.Gui.Dashboard.Markets.Services
{
    using System;

    internal interface IScratchPadInfoConfirmationService: IDisposable
    {
        IObservable<bool?> ScratchPadNavigationConfirmed { get; }
        IObservable<bool?> ScratchPadHelpConfirmed { get; }
        void ConfirmNavigation();
        void ConfirmHelp();
        void CancelHelp();
    }
}
