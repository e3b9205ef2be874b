/*
 * A band header tied to a linked curve, with a settable visible index, adjusted visible index,
 * header text, visibility flag and WPF horizontal alignment.
 */
using System.Windows;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column;

public interface IPriceBandHeaderInfo : IBandHeaderInfo
{
    LinkedCurve LinkedCurve { get; }

    int AdjustedVisibleIndex { get; set; }

    int VisibleIndex { get; set; }

    string Header { get; set; }

    bool IsVisible { get; set; }

    HorizontalAlignment HeaderAlignment { get; set; }
}
