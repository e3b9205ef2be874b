/*
 * Builds the comparer set used for drafts. It copies every entry from the injected
 * IPriceCurveComparers, then adds Name and Description comparers. These read the definition's text
 * and compare it with the view model's text after optional draft parsing, ignoring case under the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.DraftChanges
{
    /// <summary>
    /// Type that comparers for samples saved with drafts
    /// </summary>
    internal class PriceCurveDraftComparers : IPriceCurveDraftComparers
    {
        /// <summary>
        /// The collection initializer calls Add, which throws if the copied set already contains
        /// "Name" or "Description". The PriceCurveComparers set defines neither key.
        /// </summary>
        public PriceCurveDraftComparers(IPriceCurveComparers priceCurveComparers)
        {
            Comparers = new Dictionary<string, IPriceCurvePropertyComparer>(priceCurveComparers.Comparers)
            {
                {
                    "Name", new PriceCurvePropertyComparer<string>(c => c.Name, CompareName)
                },
                {
                    "Description", new PriceCurvePropertyComparer<string>(c => c.Description, CompareDescription)
                }
            };
        }

        public Dictionary<string, IPriceCurvePropertyComparer> Comparers { get; }

        /// <summary>
        /// Compares the parsed part of the name when TryParseDraft recognises it; otherwise the
        /// full view-model name is compared.
        /// </summary>
        private static bool CompareName(PriceCurveViewModel viewModel, string activeCurveName)
        {
            var oldName = viewModel.Name;
            var name = oldName.TryParseDraft(out var oldPartialName) ? oldPartialName : oldName;
            return string.Equals(name, activeCurveName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Works the same way as CompareName, but for the curve description.
        /// </summary>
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
