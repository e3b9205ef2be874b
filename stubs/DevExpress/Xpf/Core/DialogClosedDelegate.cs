// Stand-in for the DevExpress WPF core controls: called with a dialog's result when it closes.
namespace DevExpress.Xpf.Core;

public delegate void DialogClosedDelegate(bool? dialogResult);
