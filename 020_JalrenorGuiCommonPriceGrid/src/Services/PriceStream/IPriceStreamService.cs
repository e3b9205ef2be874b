using Jalrenor.Gui.Common.PriceGrid.Model;

namespace Jalrenor.Gui.Common.PriceGrid.Services.PriceStream;

/// <summary>
/// A stream of prices for the curve its details name.
/// </summary>
public interface IPriceStreamService
{
    void SetDetails(PriceCurveDetails details);

    PriceCurveDetails GetDetails();
}
