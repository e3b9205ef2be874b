using Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Tracks one grid of premium rows: update and undo states and validation errors.
/// </summary>
public interface IPremiumThresholdRowService : IEditableItemCollectionService<IPremiumThresholdItem>;
