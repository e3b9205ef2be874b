using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// A generic and simple toolbar service for handling the Info button on a toolbar.
    /// </summary>
    public interface IInfoToolBarService : System.IDisposable
    {
        /// <summary>
        /// Inspector dialog should open.
        /// </summary>
        IObservable<Unit> ShowInfo { get; }

        /// <summary>
        /// Takes no value, unlike SetInfoOpenState, which carries the dialog's open or closed
        /// state.
        /// </summary>
        void SetShowInfo();

        /// <summary>
        /// Is the inspector dialog open?
        /// </summary>
        IObservable<bool> InfoOpenState { get; }

        void SetInfoOpenState(bool value);
    }
}
