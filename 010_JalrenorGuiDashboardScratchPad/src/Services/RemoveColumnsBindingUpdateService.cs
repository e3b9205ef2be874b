/*
 * Picks out the worksheet data bindings whose cell range touches the span of columns being
 * removed, and returns them as an Update for that worksheet with nothing to add and those bindings
 * to remove.
 */
#pragma warning disable CS1591

using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

/// <summary>
/// <inheritdoc cref="IRemoveColumnsBindingUpdateService" />
/// </summary>
internal class RemoveColumnsBindingUpdateService : IRemoveColumnsBindingUpdateService
{
    /// <inheritdoc />
    public WorksheetDataBindingsUpdate GetRemoveColumnsBindingUpdate(PreRemoveColumnsArgs args)
    {
        var dataBindingsToRemove = args.WorksheetDataBindings
            .Where(b => WithinRange(b.Range, args.LeftColumnIndex, args.RightColumnIndex))
            .ToList();

        return new WorksheetDataBindingsUpdate(
            WorksheetDataBindingsUpdateAction.Update,
            args.WorksheetId,
            null,
            dataBindingsToRemove);
    }

    /// <summary>
    /// A range counts as affected when either edge column lies within start..end, or when it covers
    /// the whole span; for example, columns 2..6 with a removal of 3..4 match only by the last
    /// check.
    /// </summary>
    private static bool WithinRange(CellRange cellRange, int start, int end)
    {
        if (cellRange.LeftColumnIndex >= start && cellRange.LeftColumnIndex <= end) return true;
        if (cellRange.RightColumnIndex >= start && cellRange.RightColumnIndex <= end) return true;
        return cellRange.LeftColumnIndex <= start && cellRange.RightColumnIndex >= end;
    }
}
