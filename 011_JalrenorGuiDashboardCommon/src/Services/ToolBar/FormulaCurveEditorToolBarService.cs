/*
 * Formula-curve editor toolbar service that adds no members and reuses CurveEditorToolBarService
 * entirely under IFormulaCurveEditorToolBarService.
 */
using System.Diagnostics.CodeAnalysis;
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

[ExcludeFromCodeCoverage]
public class FormulaCurveEditorToolBarService : CurveEditorToolBarService, IFormulaCurveEditorToolBarService;
