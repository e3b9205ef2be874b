/*
 * Pairs a getter, which reads a value of type T from a price curve definition, with a function
 * that checks the view model against that value. Callers can then compare or read any property
 * through the non-generic IFormulaCurvePropertyComparer interface.
 */
using System;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Changes;

public class FormulaCurvePropertyComparer<T> : IFormulaCurvePropertyComparer
{
    private Func<PriceCurveDefinition, T> _getter;
    private Func<FormulaCurveViewModel, T, bool> _comparer;

    public FormulaCurvePropertyComparer(Func<PriceCurveDefinition, T> getter, Func<FormulaCurveViewModel, T, bool> comparer)
    {
        _getter = getter;
        _comparer = comparer;
    }

    /// <summary>
    /// Reads the definition value first, then passes it to the check. Both callers treat true as
    /// meaning unchanged.
    /// </summary>
    public bool Compare(FormulaCurveViewModel viewModel, PriceCurveDefinition curveDefinition) =>
        _comparer(viewModel, _getter(curveDefinition));

    /// <summary>
    /// Returns the definition's value typed as object, which is how the draft service stores it.
    /// </summary>
    public object GetValue(PriceCurveDefinition curveDefinition) => _getter(curveDefinition);
}
