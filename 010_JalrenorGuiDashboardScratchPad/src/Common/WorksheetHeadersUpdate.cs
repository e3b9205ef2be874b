/*
 * Carries a worksheet id, a top-left CellPoint and a list of header strings, read-only after
 * construction.
 */
using Jalrenor.Gui.Markets.Common.Models;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class WorksheetHeadersUpdate(int worksheetId, CellPoint topLeft, List<string> headers)
{
    public int WorksheetId { get; } = worksheetId;

    public CellPoint TopLeft { get; } = topLeft;

    public List<string> Headers { get; } = headers;
}
