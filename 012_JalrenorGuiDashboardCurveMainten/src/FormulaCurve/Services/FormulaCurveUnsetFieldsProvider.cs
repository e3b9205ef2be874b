/*
 * Builds the names of fields a formula curve starts with unset: the common price curve list plus
 * PriceFormula, copied into a new array once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    internal class FormulaCurveUnsetFieldsProvider : IFormulaCurveUnsetFieldsProvider
    {
        public FormulaCurveUnsetFieldsProvider(IPriceCurveUnsetFieldsProvider unsetFieldsProvider)
        {
            UnsetFields = unsetFieldsProvider.UnsetFields.Concat(
                [
                    nameof(FormulaCurve.ViewModels.FormulaCurveViewModel.PriceFormula)
                ]
            ).ToArray();
        }

        public IList<string> UnsetFields { get; init; }
    }
}
