/*
 * Defines two summary item kinds, average and spread, numbered from zero.
 */
namespace Jalrenor.Gui.Markets.Common.Common;

public enum SummaryDisplayItemType
{
    Average = 0,
    Spread  = 1
}
