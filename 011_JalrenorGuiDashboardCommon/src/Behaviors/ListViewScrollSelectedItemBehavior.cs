/*
 * Keeps a ListView's selected item on screen. On each selection change the scroll is posted to the
 * dispatcher, so the layout update and ScrollIntoView run after the current change finishes. Any
 * ListBox that is not a ListView is ignored.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jalrenor.Gui.Dashboard.Common.Behaviors {
    [ExcludeFromCodeCoverage]
    public class ListViewScrollSelectedItemBehavior : Behavior<ListBox> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (sender is not ListView listView) {
                return;
            }

            if (listView.SelectedItem != null) {
                listView.Dispatcher.BeginInvoke(
                    new System.Action(() => {
                        listView.UpdateLayout();
                        // The selection can be cleared before the posted action runs, so it is
                        // checked again here.
                        if (listView.SelectedItem != null) {
                            listView.ScrollIntoView(listView.SelectedItem);
                        }
                    }),
                    System.Array.Empty<object>()
                );
            }
        }

        protected override void OnDetaching() {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnSelectionChanged;
        }
    }
}
