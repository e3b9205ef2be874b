/*
 * Contract that turns PreRemoveColumnsArgs into a WorksheetDataBindingsUpdate.
 */
using Jalrenor.Gui.Dashboard.ScratchPad.Common;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IRemoveColumnsBindingUpdateService
{
    WorksheetDataBindingsUpdate GetRemoveColumnsBindingUpdate(PreRemoveColumnsArgs args);
}
