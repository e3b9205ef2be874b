namespace Jalrenor.Gui.PriceGrid.Services.Common;

using System.DirectoryServices;

/// <summary>
/// Defines the <see cref="IDirectoryEntryToUserDetailsConverter" />.
/// </summary>
public interface IDirectoryEntryToUserDetailsConverter
{
    /// <summary>
    /// The ConvertDirectoryEntry.
    /// </summary>
    /// <param name="directoryEntry">The directoryEntry<see cref="DirectoryEntry"/>.</param>
    /// <returns>The <see cref="string"/>.</returns>
    string ConvertDirectoryEntry(DirectoryEntry directoryEntry);
}
