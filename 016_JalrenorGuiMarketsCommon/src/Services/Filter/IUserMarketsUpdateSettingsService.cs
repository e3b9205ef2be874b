/*
 * Disposable service initialized with an update reason service and page number.
 */
using System;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserMarketsUpdateSettingsService : IDisposable
{
    void Initialize(IUserMarketsUpdateReasonService updateReasonService, int pageNumber);
}
