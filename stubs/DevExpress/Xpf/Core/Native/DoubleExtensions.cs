// Stand-in for the DevExpress core helpers: the number check the FX price grid applies to curve prices.
namespace DevExpress.Xpf.Core.Native
{
    public static class DoubleExtensions
    {
        /// <summary>True for a finite value: neither NaN nor an infinity.</summary>
        public static bool IsNumber(this double value) => double.IsFinite(value);
    }
}
