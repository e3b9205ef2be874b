/*
 * Builds file URIs for three local help pages under Resources\Info beside the executing assembly.
 * If the assembly directory cannot be determined, all three properties stay null, which the
 * release notes controller treats as nothing to show.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Services;

[ExcludeFromCodeCoverage]
internal class ReleaseNotesUriProvider : IReleaseNotesUriProvider
{
    public ReleaseNotesUriProvider()
    {
        var location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (null == location)
            return;

        InfoHomeUri = new Uri("file:///" + Path.Combine(location, @"Resources\Info\InfoHome.html"));
        ReleaseNotesUri = new Uri("file:///" + Path.Combine(location, @"Resources\Info\ReleaseNotes\ReleaseNotes.html"));
        ScratchPadHelpUri = new Uri("file:///" + Path.Combine(location, @"Resources\Info\Help\ScratchPad\ScratchPadHelp.html"));
    }

    public Uri InfoHomeUri { get; init; }
    public Uri ReleaseNotesUri { get; init; }
    public Uri ScratchPadHelpUri { get; init; }
}
