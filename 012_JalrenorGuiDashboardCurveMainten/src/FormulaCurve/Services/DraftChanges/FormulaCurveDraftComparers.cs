/*
 * Supplies the comparer table used for draft changes. It has a single PriceFormula entry that
 * reads the definition's formula and checks it against the view model's formula.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.DraftChanges;

internal class FormulaCurveDraftComparers : IFormulaCurveDraftComparers
{
    public FormulaCurveDraftComparers()
    {
        Comparers = new Dictionary<string, IFormulaCurvePropertyComparer>
        {
            {
                "PriceFormula", new FormulaCurvePropertyComparer<string>(
                    c => c.PriceFormula,
                    ComparePriceFormula)
            }
        };
    }

    public Dictionary<string, IFormulaCurvePropertyComparer> Comparers { get; }

    /// <summary>
    /// The comparison is culture-sensitive and case-sensitive, so "a+b" against "A+B" counts as a
    /// draft change here, while the edit-change comparer treats the two as equal.
    /// </summary>
    private static bool ComparePriceFormula(FormulaCurveViewModel formulaCurve, string value) =>
        string.Equals(formulaCurve.PriceFormula, value, StringComparison.CurrentCulture);
}
