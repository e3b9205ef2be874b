/*
 * Builds a PriceCurvePremium for one curve out of edited dashboard values: the fee view model
 * becomes a PriceCurveFees, and the volume and validity rows become premium lists. Rows without a
 * threshold or marked deleted are skipped.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Premiums.Services
{
    internal class PriceCurvePremiumBuilder : IPriceCurvePremiumBuilder
    {
        public PriceCurvePremium GetPriceCurvePremium(int id, int curveId, PriceCurveFeesViewModel priceCurveFeesViewModel,
            IList<VolumePremiumItemViewModel> volumePremiumRows, IList<ValidityPremiumItemViewModel> validityPremiumRows)
        {
            var priceCurveFees = new PriceCurveFees(curveId,
                                                    priceCurveFeesViewModel.InternalPlatformFee, priceCurveFeesViewModel.ExternalPlatformFee, priceCurveFeesViewModel.InternalServiceFee,
                                                    priceCurveFeesViewModel.BrokerageFee, priceCurveFeesViewModel.ClearingFee);

            // Half-filled rows with no Threshold are dropped here, so Threshold.Value in the
            // Select cannot throw. Both lists go to the constructor as deferred LINQ queries, not
            // lists.
            var volumePremiums = volumePremiumRows
                .Where(r => r.Threshold.HasValue && !r.IsDeleted)
                .Select(row => new VolumePremium(row.Threshold.Value, row.BidMargin, row.AskMargin));

            // Validity rows follow the same rule, keyed by ThresholdInSecs.
            var validityPremiums = validityPremiumRows
                .Where(r => r.ThresholdInSecs.HasValue && !r.IsDeleted)
                .Select(row => new ValidityPremium(row.ThresholdInSecs.Value, row.BidMargin, row.AskMargin));

            return new PriceCurvePremium(id, volumePremiums, validityPremiums, priceCurveFees);
        }
    }
}
