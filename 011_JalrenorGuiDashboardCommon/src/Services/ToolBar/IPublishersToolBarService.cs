using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    /// <summary>
    /// A generic and simple toolbar service interface.
    /// </summary>
    public interface IPublishersToolBarService : System.IDisposable
    {
        /// <summary>
        /// A service is attached to a unique instance of a toolbar VM.  Toolbar service bindings need to known the
        /// instance of toolbar they are updating. 
        /// </summary>
        void Attach(PublishersToolBarViewModel toolBar);
    }
}
