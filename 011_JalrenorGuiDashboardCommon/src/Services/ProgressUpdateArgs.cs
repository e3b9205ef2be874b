/*
 * Carries a busy flag and optional status text, which defaults to null.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public class ProgressUpdateArgs
{
    public ProgressUpdateArgs( bool isBusy, string text = null)
    {
        IsBusy = isBusy;
        Text = text;
    }

    public bool IsBusy { get; set; }
    public string Text { get; set; }
}
