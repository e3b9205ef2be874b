/*
 * Carries the filter label and the publisher ids to filter by, paired the same way as the curve
 * group filter args.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.CurveSettings.Services
{
    public class PublisherFilterArgs
    {
        public PublisherFilterArgs(string filterText, IList<int> publisherIds)
        {
            FilterText = filterText;
            PublisherIds = publisherIds;
        }

        public string FilterText { get; }
        public IList<int> PublisherIds { get; }
    }
}
