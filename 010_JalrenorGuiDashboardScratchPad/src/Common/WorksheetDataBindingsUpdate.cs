/*
 * Describes a change to a worksheet's data bindings: either a Clear action alone, or an Update
 * action carrying the worksheet id, the bindings to drop and new BindingList price series to
 * create, keyed by CellPoint.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using DevExpress.Spreadsheet;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class WorksheetDataBindingsUpdate
{
    /// <summary>
    /// Only the action is set here; WorksheetId stays 0 and both collections stay null despite the
    /// default! initializers, so readers must check UpdateAction before touching them.
    /// </summary>
    public WorksheetDataBindingsUpdate(WorksheetDataBindingsUpdateAction updateAction)
    {
        UpdateAction = updateAction;
    }

    public WorksheetDataBindingsUpdate(
        WorksheetDataBindingsUpdateAction updateAction,
        int worksheetId,
        Dictionary<CellPoint, BindingList<PriceValue>> bindingsToCreate,
        List<WorksheetDataBinding> bindingsToRemove)
    {
        UpdateAction = updateAction;
        WorksheetId = worksheetId;
        BindingsToRemove = bindingsToRemove;
        BindingsToCreate = bindingsToCreate;
    }

    public WorksheetDataBindingsUpdateAction UpdateAction { get; }

    public int WorksheetId { get; } = default!; // Used in Update UpdateAction

    public List<WorksheetDataBinding> BindingsToRemove { get; } = default!; // Used in Update UpdateAction

    public Dictionary<CellPoint, BindingList<PriceValue>> BindingsToCreate { get; } = default!; // Used in Update UpdateAction
}
