/*
 * Declares a single operation that loads a list of tenor price row envelopes into a given tenor
 * price row data source and returns nothing.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Common;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource;

public interface ITenorPriceRowDataSourceService
{
    void
        UpdateDataSourceItems(
            ITenorPriceRowDataSource dataSource,
            List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes);
}
