// Stand-in for the DevExpress grid view base: holds the focused row of its grid and opens the cell editor.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Forwards focusing, editing and scrolling to the grid held in Grid, and each call does
    /// nothing while no grid is set.
    /// </summary>
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register(
            nameof(FocusedRowHandle), typeof(int), typeof(DataViewBase),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFocusedRowHandleChanged));

        public int FocusedRowHandle
        {
            get => (int)GetValue(FocusedRowHandleProperty);
            set => SetValue(FocusedRowHandleProperty, value);
        }

        internal GridControl? Grid { get; set; }

        public void ShowEditor()
        {
            Grid?.BeginEdit();
        }

        public void ScrollIntoView(object row)
        {
            Grid?.ScrollIntoView(row);
        }

        private static void OnFocusedRowHandleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((DataViewBase)obj).Grid?.FocusRow((int)args.NewValue);
        }
    }
}
