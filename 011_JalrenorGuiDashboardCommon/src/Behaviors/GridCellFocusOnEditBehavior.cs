/*
 * Lets a GridControl move row by row while editing: setting the attached bool to true subscribes
 * the grid to PreviewKeyDown. Enter and Down focus the next visible row and Up the previous one,
 * and each move opens the editor on the new row. The keys are marked handled, so the grid's own
 * handling of them does not run.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace Jalrenor.Gui.Dashboard.Common.Behaviors {
    /// <summary>
    /// Workaround: automatically focusing next/previous row in editing mode,
    /// https://www.devexpress.com/Support/Center/Question/Details/Q528403
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class GridCellFocusOnEditBehavior {
        /// <summary>
        /// Defaults to false. Only a change of value runs OnGridCellFocusOnEdit, which is where the
        /// key handler is attached.
        /// </summary>
        public static readonly DependencyProperty GridCellFocusOnEditProperty = DependencyProperty.RegisterAttached(
            "GridCellFocusOnEdit",
            typeof(bool),
            typeof(GridCellFocusOnEditBehavior),
            new UIPropertyMetadata(false, OnGridCellFocusOnEdit));

        public static void SetGridCellFocusOnEdit(DependencyObject target, bool value) {
            target.SetValue(GridCellFocusOnEditProperty, value);
        }

        public static bool GetGridCellFocusOnEdit(DependencyObject target) {
            return (bool) target.GetValue(GridCellFocusOnEditProperty);
        }

        /// <summary>
        /// Does nothing unless the new value is true and the target is a GridControl. Any other
        /// target type is ignored without error.
        /// </summary>
        private static void OnGridCellFocusOnEdit(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (!(bool) args.NewValue) {
                return;
            }

            if (obj is not GridControl gridControl) {
                return;
            }

            gridControl.PreviewKeyDown += GridControlOnPreviewKeyDown;
        }

        /// <summary>
        /// Other keys are left unhandled and reach the grid as usual. The View null check protects
        /// the two focus methods, which dereference View directly.
        /// </summary>
        private static void GridControlOnPreviewKeyDown(object sender, KeyEventArgs e) {
            var gridControl = (GridControl) sender;
            if (gridControl.View == null) {
                return;
            }

            switch (e.Key) {
                case Key.Enter or Key.Down:
                    FocusNextEditableCell(gridControl);
                    e.Handled = true;
                    break;
                case Key.Up:
                    FocusPreviousEditableCell(gridControl);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Callers must ensure View is set. Example: with 5 visible rows and focus on visible index
        /// 3, the next index is 4, so that row gets focus and its editor opens. On index 4 the next
        /// index is 5, which equals VisibleRowCount, so focus stays put.
        /// </summary>
        public static void FocusNextEditableCell(GridControl gridControl) {
            var nextVisibleIndex = gridControl.GetRowVisibleIndexByHandle(gridControl.View.FocusedRowHandle) + 1;
            if (nextVisibleIndex == gridControl.VisibleRowCount) {
                return;
            }

            gridControl.View.FocusedRowHandle = gridControl.GetRowHandleByVisibleIndex(nextVisibleIndex);
            gridControl.View.ShowEditor();
        }

        /// <summary>
        /// From visible index 0 the previous index is -1, so the method returns and the first row
        /// keeps focus.
        /// </summary>
        public static void FocusPreviousEditableCell(GridControl gridControl) {
            var previousVisibleIndex = gridControl.GetRowVisibleIndexByHandle(gridControl.View.FocusedRowHandle) - 1;
            if (previousVisibleIndex < 0) {
                return;
            }

            gridControl.View.FocusedRowHandle = gridControl.GetRowHandleByVisibleIndex(previousVisibleIndex);
            gridControl.View.ShowEditor();
        }
    }
}
