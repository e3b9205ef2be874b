namespace Jalrenor.Gui.PriceGrid.Services.Common;

using System.DirectoryServices;

/// <summary>
/// Defines the <see cref="IUserDirectoryService" />.
/// </summary>
public interface IUserDirectoryService
{
    /// <summary>
    /// The GetDirectoryEntry.
    /// </summary>
    /// <param name="userName">The userName<see cref="string"/>.</param>
    /// <returns>The <see cref="DirectoryEntry"/>.</returns>
    DirectoryEntry GetDirectoryEntry(string userName);
}
