/*
 * Copies a saved FX curve definition into the editor's curve fields, and clears those fields back
 * to empty.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using System;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services
{
    public class FxCurveTransformer : IFxCurveTransformer
    {
        public void TransformFxCurve(FxCurveEditorViewModel viewModel, FxCurveDefinition fxCurveDefinition)
        {
            ArgumentNullException.ThrowIfNull(viewModel, nameof(viewModel));
            ArgumentNullException.ThrowIfNull(fxCurveDefinition, nameof(fxCurveDefinition));

            viewModel.FxCurve.Name = fxCurveDefinition.Name;
            // Currencies are matched by id within the editor's own option lists, so the selection
            // is one of those items. An id that is missing from a list leaves that currency null.
            // Both lists must be loaded first, because FirstOrDefault throws on a null list.
            viewModel.FxCurve.BaseCurrencyCode = viewModel.BaseCurrencyCodes.FirstOrDefault(ccy => ccy.Id == fxCurveDefinition.BaseCurrencyId);
            viewModel.FxCurve.QuoteCurrencyCode = viewModel.QuoteCurrencyCodes.FirstOrDefault(ccy => ccy.Id == fxCurveDefinition.QuoteCurrencyId);
            viewModel.FxCurve.PeriodCount = fxCurveDefinition.PeriodCount;
        }

        public void ClearFxCurve(FxCurveViewModel fxCurve)
        {
            // Each setter raises PropertyChanged, so any subscribed change streams see the fields
            // go null one at a time.
            fxCurve.Name = null;
            fxCurve.BaseCurrencyCode = null;
            fxCurve.QuoteCurrencyCode = null;
            fxCurve.PeriodCount = null;
        }
    }
}
