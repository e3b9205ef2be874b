/*
 * Contract for an FX premiums toolbar that exposes Update clicks, the update button state and a
 * read-only visibility flag.
 */
using System;
using System.Reactive;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
    public interface IFxPremiumsToolBarService
    {
        void Attach(FxPremiumsToolBarViewModel toolBar);
        IObservable<Unit> Update { get; }
        void SetCanUpdate(bool value);

        bool ToolBarVisible { get; }
    }
}
