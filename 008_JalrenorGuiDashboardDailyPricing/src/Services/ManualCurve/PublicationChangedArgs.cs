namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

/// <summary>
/// Who publishes a curve and whether that is the observing user; equal when all three agree.
/// </summary>
public record PublicationChangedArgs(int PublisherId, bool IsPublisher, bool IsExternallySourced);
