/*
 * Disposable service that turns a list of price curve details into a list of manual price stream
 * services.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Common.PriceGrid.Model;

namespace Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;

public interface IManualPriceStreamSubscriptionService : IDisposable
{
    List<IManualPriceStreamService> RefreshManualStreams(IList<PriceCurveDetails> priceCurves);
}
