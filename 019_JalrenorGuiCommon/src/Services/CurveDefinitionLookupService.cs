/*
 * Rebuilds a price-curve id-to-name map from each non-null definitions push and swaps it in whole;
 * before the first push the map is empty.
 */
using System.Reactive.Linq;

namespace Jalrenor.Gui.Common.Services;

public sealed class CurveDefinitionLookupService : ICurveDefinitionLookupService, IDisposable
{
    private readonly IDisposable _subscription;
    private IReadOnlyDictionary<int, string> _curveNameLookup = new Dictionary<int, string>();

    public CurveDefinitionLookupService(ICurveControlService curveControlService)
    {
        // A repeated id within one push keeps the last definition's name.
        _subscription = curveControlService.PriceCurveDefinitions
            .Where(definitions => definitions != null)
            .Subscribe(definitions => _curveNameLookup = definitions
                .GroupBy(d => d.Id)
                .ToDictionary(g => g.Key, g => g.Last().Name));
    }

    public IReadOnlyDictionary<int, string> CurveNameLookup => _curveNameLookup;

    public void Dispose() => _subscription.Dispose();
}
