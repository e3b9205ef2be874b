/*
 * Manual-curve editor toolbar service that adds no members and reuses CurveEditorToolBarService
 * entirely under IManualCurveEditorToolBarService.
 */
using System.Diagnostics.CodeAnalysis;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

[ExcludeFromCodeCoverage]
public sealed class ManualCurveEditorToolBarService : CurveEditorToolBarService, IManualCurveEditorToolBarService;
