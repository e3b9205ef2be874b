using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;

namespace Jalrenor.Gui.CurveSettings.Services.DataSource;

/// <summary>
/// The curve settings grid rows, one per curve publisher row.
/// </summary>
public interface ICurvePublisherDataSource : IDynamicDataSource<CurvePublisherViewModel>;
