using System.Linq;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve
{
    public sealed partial class CurveEditSourcesCombined
    {
        /// <summary>
        /// HasChanges is true while any source's latest ManualCurveChanged value is true. Sources
        /// with no stream assigned yet are left out; with no streams at all it is false.
        /// </summary>
        private void SubscribeClients()
        {
            var changeStreams = _curveEditSources
                .Select(source => source.ManualCurveChanged)
                .Where(stream => stream is not null)
                .ToList();

            if (changeStreams.Count == 0)
            {
                _hasChanges.OnNext(false);
                return;
            }

            _disposable.Disposable = changeStreams
                .CombineLatest()
                .Select(values => values.Any(changed => changed))
                .Subscribe(_hasChanges.OnNext);
        }
    }
}
