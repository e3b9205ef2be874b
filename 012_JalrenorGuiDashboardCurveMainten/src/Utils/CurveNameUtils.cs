/*
 * Handles the "_DRAFT" curve name suffix: TryParseDraft strips it case-insensitively without
 * trimming, so "Brent_draft" gives "Brent"; AppendDraft trims the name, then adds the upper-case
 * suffix.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

internal static class CurveNameUtils
{
    private const string DraftPostfix = "_DRAFT";
    
    public static bool TryParseDraft(this string name,out string parsed)
    {
        if (!name.EndsWith(DraftPostfix, StringComparison.InvariantCultureIgnoreCase))
        {
            parsed = null;
            return false;
        }

        var removeLength = name.Length - DraftPostfix.Length;
        parsed = name[..removeLength];
        
        return true;
    }

    public static string AppendDraft(string name) => $"{name.Trim()}{DraftPostfix}";
}
