using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;

namespace Jalrenor.Gui.CurveSettings.Services.DataSource;

/// <inheritdoc cref="ICurvePublisherDataSource"/>
[ExcludeFromCodeCoverage]
internal class CurvePublisherDataSource : DynamicDataSource<CurvePublisherViewModel>, ICurvePublisherDataSource
{
}
