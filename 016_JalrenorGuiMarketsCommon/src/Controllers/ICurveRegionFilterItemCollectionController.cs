/*
 * Contract for a disposable owner of a curve region filter item collection.
 */
using System;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Controllers;

public interface ICurveRegionFilterItemCollectionController : IDisposable
{
    CurveRegionFilterItemCollection CurveRegionFilterItemCollection { get; }
}
