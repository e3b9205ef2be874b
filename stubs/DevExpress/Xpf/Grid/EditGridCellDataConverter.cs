// Stand-in part of the DevExpress grid: wraps a row member into the EditGridCellData a cell template is handed.
using System.Globalization;
using System.Windows.Data;

namespace DevExpress.Xpf.Grid
{
    internal class EditGridCellDataConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => new EditGridCellData { Value = value };

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
