using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// Only attaches its toolbar. Being IDisposable, its owner must dispose it.
    /// </summary>
    public interface IMonthEndRollToolBarService : System.IDisposable
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(MonthEndRollToolBarViewModel toolBar);
    }
}
