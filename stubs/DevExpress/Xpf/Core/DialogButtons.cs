// Stand-in for the DevExpress WPF core controls: the buttons a dialog shows.
namespace DevExpress.Xpf.Core;

public enum DialogButtons
{
    OkCancel
}
