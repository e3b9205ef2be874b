// Stand-in for the DevExpress OpenPopupEventArgs: setting Cancel keeps the editor's popup shut.
using System.ComponentModel;

namespace DevExpress.Xpf.Editors
{
    public class OpenPopupEventArgs : CancelEventArgs
    {
    }
}
