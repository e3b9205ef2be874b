/*
 * Curve source filter, where each value's Description attribute holds its display label.
 */
using System.ComponentModel;
namespace Jalrenor.Gui.CurveSettings.ViewModels;

public enum CurveSource
{
    [Description("ALL SOURCES")]
    All,

    [Description("INTERNAL")]
    Internal,

    [Description("EXTERNAL")]
    External
}
