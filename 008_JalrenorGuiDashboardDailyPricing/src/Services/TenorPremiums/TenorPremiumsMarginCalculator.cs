/*
 * Applies margins entered for a tenor to its bid and ask EditablePrice pairs, choosing between
 * zero and null. For a required tenor a missing margin becomes 0, so both sides hold a value. For
 * an optional tenor, a row with no price whose margins are all null or zero is cleared to null on
 * both sides, which keeps it out of what PublisherTenorPremiumBuilder sends. After Value is set,
 * EditValue is copied from it so the editor shows the stored margin.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums
{
    internal class TenorPremiumsMarginCalculator : ITenorPremiumsMarginCalculator
    {
        public void CalculateTenorPremiumFromBidAskMargins(TenorPremiumViewModel tenorPremium,
                                                           decimal?               bidMargin,
                                                           decimal?               askMargin,
                                                           bool                   hasPrice,
                                                           bool                   isOptional)
        {
            // Required tenor: a null bid or ask is stored as 0, so bid 0.25 with ask null gives
            // 0.25 and 0.
            if (!isOptional)
            {
                UpdateMarginToValueOrZero(tenorPremium.BidMargin.Margin, bidMargin);
                UpdateMarginToValueOrZero(tenorPremium.AskMargin.Margin, askMargin);
            }
            else
            {
                // Optional tenor: both sides are cleared only if there is no price and both
                // entered margins are null or 0; any price or non-zero margin stores both sides,
                // with nulls stored as 0.
                if (!hasPrice && IsNullOrZero(bidMargin) && IsNullOrZero(askMargin))
                {
                    tenorPremium.BidMargin.Margin.Value = null;
                    tenorPremium.AskMargin.Margin.Value = null;
                }
                else
                {
                    UpdateMarginToValueOrZero(tenorPremium.BidMargin.Margin, bidMargin);
                    UpdateMarginToValueOrZero(tenorPremium.AskMargin.Margin, askMargin);
                }
            }

            tenorPremium.BidMargin.Margin.EditValue = tenorPremium.BidMargin.Margin.Value;
            tenorPremium.AskMargin.Margin.EditValue = tenorPremium.AskMargin.Margin.Value;
        }

        public void CalculateTenorPremiumFromBidMargin(TenorPremiumViewModel tenorPremium,
                                                       decimal?               bidMargin,
                                                       bool                   hasPrice,
                                                       bool                   isOptional)
        {
            CalculateTenorPremiumFromMargin(bidMargin,
                                            tenorPremium.BidMargin.Margin,
                                            tenorPremium.AskMargin.Margin,
                                            hasPrice,
                                            isOptional);
        }

        public void CalculateTenorPremiumFromAskMargin(TenorPremiumViewModel tenorPremium,
                                                       decimal?               askMargin,
                                                       bool                   hasPrice,
                                                       bool                   isOptional)
        {
            CalculateTenorPremiumFromMargin(askMargin,
                                            tenorPremium.AskMargin.Margin,
                                            tenorPremium.BidMargin.Margin,
                                            hasPrice,
                                            isOptional);
        }

        /// <summary>
        /// Shared by the single-side methods: editablePrice is the side being edited and otherSide
        /// the opposite one, whose current Value takes the place of a second entered margin.
        /// </summary>
        private static void CalculateTenorPremiumFromMargin(decimal?       margin,
                                                            EditablePrice  editablePrice,
                                                            EditablePrice  otherSide,
                                                            bool           hasPrice,
                                                            bool           isOptional)
        {
            if (!isOptional)
            {
                // A required tenor changes only the edited side; otherSide keeps its Value and
                // EditValue.
                UpdateMarginToValueOrZero(editablePrice, margin);
                editablePrice.EditValue = editablePrice.Value;
            }
            else
            {
                // Example for an optional tenor without a price: entering bid 0.5 while ask is
                // null stores 0.5 and fills ask with 0; later setting bid to 0 with ask still 0
                // clears both to null.
                if (!hasPrice && IsNullOrZero(margin) && IsNullOrZero(otherSide.Value))
                {
                    editablePrice.Value = null;
                    otherSide.Value = null;
                }
                else
                {
                    UpdateMarginToValueOrZero(editablePrice, margin);

                    otherSide.Value ??= 0;
                }

                editablePrice.EditValue = editablePrice.Value;
                otherSide.EditValue = otherSide.Value;
            }
        }

        private static bool IsNullOrZero(decimal? value) => (value == null) || (value == 0);

        private static void UpdateMarginToValueOrZero(EditablePrice margin, decimal? value) =>
            margin.Value = value ?? 0;
    }
}
