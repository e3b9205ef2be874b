/*
 * Supplies the edit-change comparer table for formula curves. It holds a single entry keyed by the
 * property name PriceFormula, which pairs the definition's PriceFormula getter with a check
 * against the view model.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

internal class FormulaCurveComparers : IFormulaCurveComparers
{
    public Dictionary<string, IFormulaCurvePropertyComparer> Comparers { get; } = new()
    {
        {
            "PriceFormula", new FormulaCurvePropertyComparer<string>(
                c => c.PriceFormula,
                ComparePriceFormula)
        }
    };

    /// <summary>
    /// The comparison is invariant and case-insensitive, so "A+B" and "a+b" count as unchanged. The
    /// draft comparers use a case-sensitive comparison instead.
    /// </summary>
    private static bool ComparePriceFormula(FormulaCurveViewModel viewModel, string value) =>
        string.Equals(viewModel.PriceFormula, value, StringComparison.InvariantCultureIgnoreCase);
}
