using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Not IDisposable. Consumers subscribe to the three observables to react to the toolbar
    /// options.
    /// </summary>
    public interface IChatPriceSummaryToolBarService
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(ChatPriceSummaryToolBarViewModel toolBar);

        /// <summary>
        /// Fires when the toolbar consumer's markets filter option is clicked.
        /// </summary>
        IObservable<Unit> ShowMarketsFilter { get; }

        /// <summary>
        /// Fires when the toolbar consumer's column settings option is clicked.
        /// </summary>
        IObservable<Unit> ShowColumnSettings { get; }

        /// <summary>
        /// Fires when the toolbar consumer's add price grid option is clicked.
        /// </summary>
        IObservable<Unit> AddPriceGrid { get; }

        /// <summary>
        /// Only the add price grid option has an enable setter, not markets filter or column
        /// settings.
        /// </summary>
        void SetCanAddPriceGrid(bool value);
    }
}
