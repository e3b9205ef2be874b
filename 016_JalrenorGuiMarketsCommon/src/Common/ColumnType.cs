/*
 * Defines six grid column kinds with explicit integer values from zero.
 */
namespace Jalrenor.Gui.Markets.Common.Common;

public enum ColumnType
{
    Tenor        = 0,
    LivePrice    = 1,
    ManualPrice  = 2,
    Margin       = 3,
    ChatPrice    = 4,
    ChangeOnClose = 5
}
