/*
 * Holds a worksheet id and the left and right column indices of a column removal, read-only.
 */
namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class PostRemoveColumnsArgs(int worksheetId, int leftColumnIndex, int rightColumnIndex)
{
    public int WorksheetId { get; } = worksheetId;

    public int LeftColumnIndex { get; } = leftColumnIndex;

    public int RightColumnIndex { get; } = rightColumnIndex;
}
