/*
 * Contract for a settable flag saying whether an object subscribes to updates.
 */
namespace Jalrenor.Gui.CurveSettings.ViewModels;

public interface ISubscribeUpdates
{
    bool SubscribeUpdates { get; set; }
}
