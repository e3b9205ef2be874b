/*
 * Defines a lookless header control for curve maintenance that exposes eight bindable dependency
 * properties and has no logic of its own. Its appearance and any use of these values come from the
 * default style, found through the DefaultStyleKey override set in the static constructor. None of
 * the properties has a change callback, so each one only holds state for bindings and the template
 * to read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Controls
{

    [ExcludeFromCodeCoverage]
    public class CurveMaintenanceHeaderControl : Control
    {
        /// <summary>
        /// Assigned in the static constructor rather than at declaration. Each field is set there
        /// exactly once, before any instance exists.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty;
        public static readonly DependencyProperty IsCreateNewProperty;
        public static readonly DependencyProperty IsDeletedProperty;
        public static readonly DependencyProperty CanDeleteProperty;
        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty SelectedItemProperty;
        public static readonly DependencyProperty DisplayMemberProperty;
        public static readonly DependencyProperty SelectedItemIsDraftProperty;

        static CurveMaintenanceHeaderControl()
        {
            // Defaults are null for the string and object properties and false for the four flags.
            // A control that is never bound shows no header and reports no create-new, deleted,
            // can-delete or draft state.
            HeaderProperty            = DependencyProperty.Register("Header", typeof(string), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(null));
            IsCreateNewProperty       = DependencyProperty.Register("IsCreateNew", typeof(bool), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(false));
            IsDeletedProperty         = DependencyProperty.Register("IsDeleted", typeof(bool), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(false));
            CanDeleteProperty         = DependencyProperty.Register("CanDelete", typeof(bool), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(false));
            // Typed as ICollectionView, so a direct SetValue with a plain list throws. A binding
            // must supply a collection view.
            ItemsSourceProperty       = DependencyProperty.Register("ItemsSource", typeof(System.ComponentModel.ICollectionView), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(null));
            SelectedItemProperty      = DependencyProperty.Register("SelectedItem", typeof(object), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(null));
            DisplayMemberProperty     = DependencyProperty.Register("DisplayMember", typeof(string), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(null));
            SelectedItemIsDraftProperty = DependencyProperty.Register("SelectedItemIsDraft", typeof(bool), typeof(CurveMaintenanceHeaderControl), new PropertyMetadata(false));

            // Makes WPF look up this control's default theme style by its own type, not by the
            // Control base type. Without this line the control would render with no template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurveMaintenanceHeaderControl), new FrameworkPropertyMetadata(typeof(CurveMaintenanceHeaderControl)));
        }
        public string Header { get => (string)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public bool IsCreateNew { get => (bool)GetValue(IsCreateNewProperty); set => SetValue(IsCreateNewProperty, value); }
        public bool IsDeleted { get => (bool)GetValue(IsDeletedProperty); set => SetValue(IsDeletedProperty, value); }
        public bool CanDelete { get => (bool)GetValue(CanDeleteProperty); set => SetValue(CanDeleteProperty, value); }
        /// <summary>
        /// Cast on read, which matches the registered type. A null value, which is the default,
        /// comes back as null.
        /// </summary>
        public System.ComponentModel.ICollectionView ItemsSource { get => (System.ComponentModel.ICollectionView)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        /// <summary>
        /// Kept as object, so any item, or null when nothing is selected, can be stored.
        /// </summary>
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public bool SelectedItemIsDraft { get => (bool)GetValue(SelectedItemIsDraftProperty); set => SetValue(SelectedItemIsDraftProperty, value); }
    }
}
