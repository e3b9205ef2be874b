// Stand-in for the DevExpress GridControlBand: a header over a group of grid columns, with the position the
// owner asks for (VisibleIndex) and the position it stands at (ActualVisibleIndex).
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridControlBand : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            nameof(VisibleIndex), typeof(int), typeof(GridControlBand),
            new PropertyMetadata(-1, (obj, args) => obj.SetValue(ActualVisibleIndexProperty, args.NewValue)));

        public static readonly DependencyProperty ActualVisibleIndexProperty = DependencyProperty.Register(
            nameof(ActualVisibleIndex), typeof(int), typeof(GridControlBand), new PropertyMetadata(0));

        public int VisibleIndex
        {
            get => (int)GetValue(VisibleIndexProperty);
            set => SetValue(VisibleIndexProperty, value);
        }

        public int ActualVisibleIndex
        {
            get => (int)GetValue(ActualVisibleIndexProperty);
            set => SetValue(ActualVisibleIndexProperty, value);
        }
    }
}
