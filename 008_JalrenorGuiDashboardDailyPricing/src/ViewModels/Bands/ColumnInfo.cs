/*
 * Describes one grid column: its fixed ColumnType, a header caption that raises no notification,
 * and a binding path that can be set only during initialization.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public class ColumnInfo : BindableBase
{
    private readonly string _bindingPath;

    public ColumnInfo(ColumnType columnType)
    {
        ColumnType = columnType;
    }

    public ColumnType ColumnType { get; }

    public string Header { get; set; }

    public string BindingPath
    {
        get => _bindingPath;
        init
        {
            _bindingPath = value;
            RaisePropertyChanged();
        }
    }
}
