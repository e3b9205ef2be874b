/*
 * Groups the formula-specific view model with the shared price curve editor that the services read
 * and write. Both are created once and cannot be replaced, while InitializeCommand is assigned
 * from outside.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels
{
    public class FormulaCurveEditorViewModel : BindableBase
    {
        public FormulaCurveViewModel FormulaCurve { get; } = new();
        public PriceCurveEditorViewModel PriceCurveEditor { get; } = new();
        public DelegateCommand InitializeCommand { get; set; }
    }
}
