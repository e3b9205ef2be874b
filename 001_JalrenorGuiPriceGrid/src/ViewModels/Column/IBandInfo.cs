/*
 * Reports which BandType a band belongs to.
 */
namespace Jalrenor.Gui.PriceGrid.ViewModels.Column;

public interface IBandInfo
{
    BandType BandType { get; }
}
