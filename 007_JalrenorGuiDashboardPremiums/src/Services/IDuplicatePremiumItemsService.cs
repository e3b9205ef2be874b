using Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Flags premium rows that share a threshold.
/// </summary>
public interface IDuplicatePremiumItemsService : IDuplicateItemsService<IPremiumThresholdItem>;
