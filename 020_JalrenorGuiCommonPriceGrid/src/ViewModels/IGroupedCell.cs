using System.ComponentModel;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// A cell that can be the parent of a group of cells or a child following its parent.
/// </summary>
public interface IGroupedCell : INotifyPropertyChanged
{
    bool IsSelected { get; }

    bool IsParent { get; set; }

    bool IsChild { get; set; }

    GroupedCellBorderType CellBorderType { get; set; }
}
