/*
 * Separate ICurveEditorToolBarService type for the manual curve editor, resolved on its own.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public interface IManualCurveEditorToolBarService : ICurveEditorToolBarService;
