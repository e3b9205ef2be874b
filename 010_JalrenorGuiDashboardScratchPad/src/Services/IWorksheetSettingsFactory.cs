/*
 * Contract that builds WorksheetSettings for one worksheet from its bound price cells keyed by
 * CellPoint.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IWorksheetSettingsFactory
{
    WorksheetSettings CreateWorksheetSettings(int worksheetId, Dictionary<CellPoint, IList<TenorPriceCell>> priceCellRanges);
}
