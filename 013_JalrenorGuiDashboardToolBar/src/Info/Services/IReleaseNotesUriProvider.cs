/*
 * Supplies locations for the info home, release notes and scratch pad help pages.
 */
using System;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Services;

public interface IReleaseNotesUriProvider
{
    Uri InfoHomeUri { get; }
    Uri ReleaseNotesUri { get; }
    Uri ScratchPadHelpUri { get; }
}
