/*
 * Holds a worksheet id and the left and right column indices of a column insertion, read-only.
 */
namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class InsertColumnsArgs(int worksheetId, int leftColumnIndex, int rightColumnIndex)
{
    public int WorksheetId { get; } = worksheetId;

    public int LeftColumnIndex { get; } = leftColumnIndex;

    public int RightColumnIndex { get; } = rightColumnIndex;
}
