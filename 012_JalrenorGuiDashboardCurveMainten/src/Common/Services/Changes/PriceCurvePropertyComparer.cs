/*
 * Generic adapter that binds a getter reading a T from a PriceCurveDefinition to a predicate
 * comparing that T with a PriceCurveViewModel. This lets comparers of different value types sit in
 * one dictionary behind IPriceCurvePropertyComparer.
 */
using System;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes
{
    public class PriceCurvePropertyComparer<T> : IPriceCurvePropertyComparer
    {
        private readonly Func<PriceCurveDefinition, T>? _getter;
        private readonly Func<PriceCurveViewModel, T, bool> _comparer;

        public PriceCurvePropertyComparer(Func<PriceCurveDefinition, T>? getter,
            Func<PriceCurveViewModel, T, bool> comparer)
        {
            _getter = getter;
            _comparer = comparer;
        }

        /// <summary>
        /// With no definition this returns false, so every property is reported as differing.
        /// </summary>
        public bool Compare(PriceCurveViewModel viewModel, PriceCurveDefinition? curveDefinition)
        {
            if (curveDefinition == null)
                return false;
            var curveValue = _getter!(curveDefinition);
            return _comparer.Invoke(viewModel, curveValue);
        }

        /// <summary>
        /// Returns the raw definition value, boxed as object for callers that do not know T.
        /// </summary>
        public object GetValue(PriceCurveDefinition curveDefinition)
        {
            var value = _getter!(curveDefinition);

            return value!;
        }
    }
}
