/*
 * Immutable record that ties a curve id and a tenor number to a bindable PriceValue; the reference
 * is fixed, but the PriceValue's contents can still change and notify.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.Price
{
    public class TenorPriceCell
    {
        public TenorPriceCell(int curveId, int tenor, PriceValue value)
        {
            CurveId = curveId;
            Tenor = tenor;
            Value = value;
        }

        public int CurveId { get; }
        public int Tenor { get; }
        public PriceValue Value { get; }

        public override string ToString() => $"{GetType().Name} : CurveId [{CurveId}], Tenor [{Tenor}], , Value [{Value.Value}]";
    }
}
