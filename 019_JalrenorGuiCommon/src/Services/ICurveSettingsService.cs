namespace Jalrenor.Gui.Common.Services;

public interface ICurveSettingsService
{
    /// <summary>
    /// Called once at start-up, before the connections start.
    /// </summary>
    void Initialize();
}
