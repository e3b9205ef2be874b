using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;
 
/// <summary>
/// Implements a comparer for properties of price curves.
/// This class encapsulates a getter to fetch the property value from a PriceCurveDefinition,
/// and a comparer to determine if a provided value matches the property in a ManualPriceCurveViewModel.
/// </summary>
public class PropertyComparer<T> : IPropertyComparer
{
    /// <summary>
    /// Supplies both the value compared and the value reported for a difference. GetValue can
    /// return null when T is nullable and the field is unset, because the null-forgiving operator
    /// only silences the warning.
    /// </summary>
    private Func<PriceCurveDefinition, T> _getter;
    /// <summary>
    /// Receives the view model and the getter's result and returns true when the edit still
    /// matches. It may convert or invert the value first.
    /// </summary>
    private Func<ManualPriceCurveViewModel, T, bool> _comparer;

    /// <summary>
    /// Initializes a new instance of the PropertyComparer class.
    /// </summary>
    /// <param name="getter">A function that takes a PriceCurveDefinition and returns the property of type T.</param>
    /// <param name="comparer">A function that takes a ManualPriceCurveViewModel and a property value T, returning a boolean indicating if they match.</param>
    public PropertyComparer(Func<PriceCurveDefinition, T> getter, Func<ManualPriceCurveViewModel, T, bool> comparer)
    {
        _getter = getter;
        _comparer = comparer;
    }

    /// <summary>
    /// Compares a value of type T from a ManualPriceCurveViewModel with one from a PriceCurveDefinition.
    /// </summary>
    /// <param name="viewModel">The view model containing the property value to compare.</param>
    /// <param name="curveDefinition">The curve definition containing the property value to compare against.</param>
    /// <returns>True if the values match, false otherwise.</returns>
    public bool Compare(ManualPriceCurveViewModel viewModel, PriceCurveDefinition curveDefinition)
        => _comparer(viewModel, _getter(curveDefinition));

    /// <summary>
    /// Retrieves the value of a property from a given PriceCurveDefinition.
    /// </summary>
    /// <param name="curveDefinition">The curve definition from which the property value is retrieved.</param>
    /// <returns>The property value of type object.</returns>
    public object GetValue(PriceCurveDefinition curveDefinition)
        => _getter(curveDefinition)!;
}
