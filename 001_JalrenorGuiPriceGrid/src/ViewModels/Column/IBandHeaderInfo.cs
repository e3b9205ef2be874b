/*
 * A band header that is a data source item, raises property change notifications, is disposable
 * and reports its BandHeaderType.
 */
using System;
using System.ComponentModel;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column;

public interface IBandHeaderInfo : IDataSourceItem, INotifyPropertyChanged, IDisposable
{
    BandHeaderType BandHeaderType { get; }
}
