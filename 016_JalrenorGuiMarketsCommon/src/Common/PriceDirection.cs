/*
 * Defines three price movement states: none, up and down.
 */
namespace Jalrenor.Gui.Markets.Common.Common;

public enum PriceDirection
{
    None                   = 0,
    Up                   = 1,
    Down                   = 2
}
