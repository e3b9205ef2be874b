namespace Jalrenor.Gui.Dashboard.Common.Services.DataSource;

/// <summary>
/// An item held by a DynamicDataSource; the source disposes items as they are removed.
/// </summary>
public interface IDataSourceItem : IDisposable;
