// Stand-in for the DevExpress WPF core controls: a window with OK and Cancel under its content. OK
// raises OkButtonClick and closes with a true result unless a handler cancels; Cancel closes with false.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core;

public class CustomDXDialog : Window
{
    private readonly ContentControl _host = new();

    public CustomDXDialog(string title, DialogButtons buttons)
    {
        Title = title;
        var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75 };
        var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 };
        ok.Click += (_, _) =>
        {
            var args = new CancelEventArgs();
            OkButtonClick?.Invoke(this, args);
            if (!args.Cancel)
                DialogResult = true;
        };
        var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        buttonPanel.Children.Add(ok);
        buttonPanel.Children.Add(cancel);
        DockPanel.SetDock(buttonPanel, Dock.Bottom);
        var panel = new DockPanel();
        panel.Children.Add(buttonPanel);
        panel.Children.Add(_host);
        base.Content = panel;
    }

    public event EventHandler<CancelEventArgs>? OkButtonClick;

    public new object? Content
    {
        get => _host.Content;
        set => _host.Content = value;
    }
}
