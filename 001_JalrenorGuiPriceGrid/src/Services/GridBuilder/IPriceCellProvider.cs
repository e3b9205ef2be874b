/*
 * Creates price cell view models for one tenor envelope and linked curve at a given precision.
 * Manual price cells have their own creation method with the same parameters.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceCellProvider
{
    PriceCellViewModel CreatePriceCell(TenorEnvelope tenorEnvelope, LinkedCurve linkedCurve, int precision);
    PriceCellViewModel CreateManualPriceCell(TenorEnvelope tenorEnvelope, LinkedCurve linkedCurve, int precision);
}
