using Jalrenor.Gui.Fx.PriceGrid.Common;
using Prism.Mvvm;

namespace Jalrenor.Gui.Fx.PriceGrid.ViewModels
{
    /// <summary>
    /// View-model to represent the column info for the fx price grid.
    /// </summary>
    public class FxColumnInfo : BindableBase
    {
        /// <summary>
        /// The template selector treats only FxColumnType.Tenor specially; every other column type
        /// gets the price template.
        /// </summary>
        private FxColumnType _columnType;
        private string _header;
        private string _bindingPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FxColumnInfo"/> class.
        /// </summary>
        /// <param name="columnType">The column type.</param>
        /// <param name="bindingPath">The binding path.</param>
        /// <param name="header">The header text.</param>
        public FxColumnInfo(FxColumnType columnType, string bindingPath, string header = null)
        {
            // Header defaults to null, so a column built without one has no header text.
            ColumnType = columnType;
            BindingPath = bindingPath;
            Header = header;
        }

        /// <summary>
        /// Column type.
        /// </summary>
        public FxColumnType ColumnType
        {
            get { return _columnType; }
            set
            {
                // Every assignment raises PropertyChanged, even when the value is unchanged; the
                // same holds for the setters below.
                _columnType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Header.
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The binding path.
        /// </summary>
        public string BindingPath
        {
            get { return _bindingPath; }
            set
            {
                _bindingPath = value;
                RaisePropertyChanged();
            }
        }
    }
}
