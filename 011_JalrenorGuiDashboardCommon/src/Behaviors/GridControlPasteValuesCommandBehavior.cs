/*
 * Routes grid clipboard pastes to a view-model command. When the attached command property changes
 * on a GridControl, a PastingFromClipboard handler is added. On each paste it takes the source's
 * current item and, if there is one, runs the command with that item and marks the event handled.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Common.Behaviors {
    /// <summary>
    /// Handles PastingFromClipboard event by providing a command that internally is invoked with the current row item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class GridControlPasteValuesCommandBehavior {
        /// <summary>
        /// Typed as DelegateCommand&lt;object&gt;, while the setter accepts object. A stored value
        /// must be that command type, or the cast in GetPasteValuesCommand fails.
        /// </summary>
        public static readonly DependencyProperty PasteValuesCommandProperty =
            DependencyProperty.RegisterAttached("PasteValuesCommand", typeof(DelegateCommand<object>),
                typeof(GridControlPasteValuesCommandBehavior), new UIPropertyMetadata(null, OnPasteValuesCommandChanged));

        public static void SetPasteValuesCommand(DependencyObject target, object value) {
            target.SetValue(PasteValuesCommandProperty, value);
        }

        public static DelegateCommand<object> GetPasteValuesCommand(DependencyObject target) {
            return (DelegateCommand<object>) target.GetValue(PasteValuesCommandProperty);
        }

        private static void OnPasteValuesCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            if (obj is not GridControl item) {
                return;
            }

            // The command is read when the paste happens, so the latest bound value is the one
            // executed. A null current item leaves the event unhandled. Handled is set even when
            // no command is bound.
            item.PastingFromClipboard += (_, eventArgs) => {
                var dataItem = eventArgs?.Source?.CurrentItem;
                if (dataItem == null) {
                    return;
                }

                GetPasteValuesCommand(obj)?.Execute(dataItem);
                eventArgs!.Handled = true;
            };
        }
    }
}
