/*
 * Forwards loading, product selection and clearing of a formula curve to the shared price curve
 * transformer, always acting on the editor held in ViewModel. It also keeps the formula text in
 * step: loading a definition copies its PriceFormula, and clearing resets it to null. ViewModel
 * must be assigned before any call.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    internal class FormulaCurveTransformer : IFormulaCurveTransformer
    {
        private readonly IPriceCurveTransformer _priceCurveTransformer;

        public FormulaCurveEditorViewModel ViewModel { get; set; }

        public FormulaCurveTransformer(IPriceCurveTransformer priceCurveTransformer)
        {
            _priceCurveTransformer = priceCurveTransformer;
        }

        public void TransformPriceCurve(PriceCurveDefinition priceCurveDefinition, List<CurveGroup> curveGroups)
        {
            _priceCurveTransformer.TransformPriceCurve(
                ViewModel.PriceCurveEditor,
                ViewModel.PriceCurveEditor.PriceCurve,
                priceCurveDefinition,
                curveGroups
            );
            
            // The definition's formula is copied as is, so a definition with a null PriceFormula
            // leaves the field null.
            ViewModel.FormulaCurve.PriceFormula = priceCurveDefinition.PriceFormula;
        }

        /// <summary>
        /// Changing the product leaves PriceFormula untouched.
        /// </summary>
        public void TransformProduct(ProductDefinition product, List<CurveGroup> curveGroups)
        {
            _priceCurveTransformer.TransformProduct(
                ViewModel.PriceCurveEditor,
                product,
                curveGroups
            );
        }

        public void ClearPriceCurve()
        {
            _priceCurveTransformer.ClearPriceCurve(
                ViewModel.PriceCurveEditor,
                ViewModel.PriceCurveEditor.PriceCurve
            );
            
            // The formula is reset only after the shared clear has run on the editor and its price
            // curve.
            ViewModel.FormulaCurve.PriceFormula = null;
        }
    }
}
