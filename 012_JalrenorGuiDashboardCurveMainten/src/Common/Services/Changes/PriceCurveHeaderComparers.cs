/*
 * Provides comparers for the curve's Name and Description header fields. Each compares the
 * view-model text with the definition's text, ignoring case under the invariant culture. When
 * TryParseDraft succeeds on the view-model text, its out value is compared instead of the raw
 * text.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes
{
    public class PriceCurveHeaderComparers : IPriceCurveHeaderComparers
    {
        public Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; } = new()
        {
            {
                "Name", new PriceCurvePropertyComparer<string>(c => c.Name, CompareName)
            },
            {
                "Description", new PriceCurvePropertyComparer<string>(c => c.Description, CompareDescription)
            }
        };

        /// <summary>
        /// If the view-model name is recognised by TryParseDraft, the parsed part is compared
        /// rather than the full name.
        /// </summary>
        private static bool CompareName(PriceCurveViewModel viewModel, string activeCurveName)
        {
            var oldName = viewModel.Name;
            var name = oldName.TryParseDraft(out var oldPartialName) ? oldPartialName : oldName;
            return string.Equals(name, activeCurveName, StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool CompareDescription(PriceCurveViewModel viewModel, string activeCurveDescription)
        {
            var oldDescription = viewModel.Description;
            var description = oldDescription.TryParseDraft(out var oldPartialDescription)
                                  ? oldPartialDescription
                                  : oldDescription;

            return string.Equals(description, activeCurveDescription, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
