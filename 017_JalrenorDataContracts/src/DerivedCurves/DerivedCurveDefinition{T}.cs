/*
 * Wraps the manual curve definition for one tenor type, set once by the constructor.
 */
namespace Jalrenor.DataContracts.DerivedCurves;

public class DerivedCurveDefinition<T> where T : ITenor
{
    public DerivedCurveDefinition(ManualCurveDefinition<T> manualCurveDefinition)
    {
        ManualCurveDefinition = manualCurveDefinition;
    }

    public ManualCurveDefinition<T> ManualCurveDefinition { get; }
}
