/*
 * Carries the header, message lines and send-feedback flag for an error dialog. The single-message
 * constructor wraps its message in a one-element array, so Messages is fixed-size in that case.
 */
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.Common.Services;

public class ErrorMessageDialogArgs
{
    public ErrorMessageDialogArgs(string header, IList<string> messages, bool showSendFeedback)
    {
        Header = header;
        Messages = messages;
        ShowSendFeedback = showSendFeedback;
    }

    public ErrorMessageDialogArgs(string header, string message, bool showSendFeedback)
        : this(header, new[] {message}, showSendFeedback)
    {
    }

    public string Header { get; set; }

    public IList<string> Messages { get; }
    public bool ShowSendFeedback { get; }
}
