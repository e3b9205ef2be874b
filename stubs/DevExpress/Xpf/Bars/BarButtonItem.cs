// Stand-in for the DevExpress WPF bars: a menu button running a command.
using System.Windows.Input;

namespace DevExpress.Xpf.Bars;

public class BarButtonItem
{
    public object? Content { get; set; }

    public ICommand? Command { get; set; }

    public object? CommandParameter { get; set; }
}
