// Stand-in for the DevExpress GridColumn, as a column generator template or the grid's content declares it: the row
// member a column shows (FieldName), its header, the template (or template selector) for the member's value and
// the one for editing it. GridControl turns it into a grid column.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            nameof(FieldName), typeof(string), typeof(GridColumn));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(GridColumn));

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            nameof(CellTemplate), typeof(DataTemplate), typeof(GridColumn));

        public static readonly DependencyProperty CellTemplateSelectorProperty = DependencyProperty.Register(
            nameof(CellTemplateSelector), typeof(DataTemplateSelector), typeof(GridColumn));

        public static readonly DependencyProperty CellEditTemplateProperty = DependencyProperty.Register(
            nameof(CellEditTemplate), typeof(DataTemplate), typeof(GridColumn));

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>Template for the value at FieldName; without one (or a selector) the value is shown as text.</summary>
        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        /// <summary>Picks each cell's template; it takes the place of CellTemplate when set.</summary>
        public DataTemplateSelector CellTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(CellTemplateSelectorProperty);
            set => SetValue(CellTemplateSelectorProperty, value);
        }

        /// <summary>Template shown in place of the cell's own while the grid edits the cell.</summary>
        public DataTemplate CellEditTemplate
        {
            get => (DataTemplate)GetValue(CellEditTemplateProperty);
            set => SetValue(CellEditTemplateProperty, value);
        }
    }
}
