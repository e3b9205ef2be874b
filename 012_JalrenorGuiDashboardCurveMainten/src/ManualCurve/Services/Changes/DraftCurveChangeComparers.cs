/*
 * Builds the property comparers for matching a draft curve against its active curve. It copies the
 * shared manual price curve comparers and adds Name and Description comparers that remove the
 * draft form from the view model's text before comparing it, ignoring case.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes
{
    internal class DraftCurveChangeComparers : IDraftCurveChangeComparers
    {
        public DraftCurveChangeComparers(IManualPriceCurveComparers manualPriceCurveComparers)
        {
            Comparers = new Dictionary<string, IPropertyComparer>(manualPriceCurveComparers.Comparers)
            {
                { "Name", new PropertyComparer<string>(c => c.Name, CompareName) },
                { "Description", new PropertyComparer<string>(c => c.Description, CompareDescription) },
            };
        }

        public Dictionary<string, IPropertyComparer> Comparers { get; }

        private static bool CompareName(ManualPriceCurveViewModel viewModel, string activeCurveName)
        {
            // When CurveNameUtils.TryParseDraft recognises the view model name as a draft name,
            // the parsed name is compared with the active name. Otherwise the name is compared as
            // it stands, so a non-draft name still matches an equal active name.
            return string.Equals(CurveNameUtils.TryParseDraft(viewModel.Name, out string curveName) ? curveName : viewModel.Name, activeCurveName, StringComparison.InvariantCultureIgnoreCase);
        }

        private static bool CompareDescription(ManualPriceCurveViewModel viewModel, string activeCurveDescription)
        {
            // Description goes through the same draft parsing as Name, so both comparers treat
            // draft text alike.
            return string.Equals(CurveNameUtils.TryParseDraft(viewModel.Description, out string description) ? description : viewModel.Description, activeCurveDescription, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
