/*
 * Builds the named property comparers used when watching a curve for changes. It copies every
 * comparer from the shared manual price curve set and adds Name and Description comparers that
 * ignore case under the invariant culture.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes
{
    internal class CurveChangedObserverComparers : ICurveChangedObserverComparers
    {
        public CurveChangedObserverComparers(IManualPriceCurveComparers manualPriceCurveComparers)
        {
            // The collection initializer calls Add, so if the copied set already held a "Name" or
            // "Description" key the constructor would throw instead of replacing it.
            Comparers = new Dictionary<string, IPropertyComparer>(manualPriceCurveComparers.Comparers)
            {
                { "Name", new PropertyComparer<string>(c => c.Name, CompareName) },
                { "Description", new PropertyComparer<string>(c => c.Description, CompareDescription) },
            };
        }

        public Dictionary<string, IPropertyComparer> Comparers { get; }

        private static bool CompareName(ManualPriceCurveViewModel viewModel, string value)
        {
            // string.Equals treats two nulls as equal, so an unset name on both sides counts as
            // unchanged.
            return string.Equals(viewModel.Name, value, StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool CompareDescription(ManualPriceCurveViewModel viewModel, string value)
        {
            return string.Equals(viewModel.Description, value, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
