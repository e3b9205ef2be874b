/*
 * Holds the formula text for a formula curve and raises a change notification on every assignment,
 * even an unchanged value, so the unset-fields watch treats any assignment as a change.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels
{
    public class FormulaCurveViewModel : DialogViewModelBase
    {
        private string _priceFormula;

        public string PriceFormula
        {
            get => _priceFormula;
            set
            {
                _priceFormula = value;
                RaisePropertyChanged(nameof(PriceFormula));
            }
        }
    }
}
