/*
 * Formats a directory entry's displayName, mail and telephoneNumber properties into one publisher
 * details line for display.
 */
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;

namespace Jalrenor.Gui.PriceGrid.Services.Common;

[ExcludeFromCodeCoverage]
internal class DirectoryEntryToUserDetailsConverter : IDirectoryEntryToUserDetailsConverter
{
    public string ConvertDirectoryEntry(DirectoryEntry directoryEntry)
    {
        // A property with no value interpolates as empty text.
        return $"Publisher : {directoryEntry.Properties["displayName"].Value}  Email : {directoryEntry.Properties["mail"].Value}  Phone : {directoryEntry.Properties["telephoneNumber"].Value} ";
    }
}
