// Stand-in for the DevExpress WPF libraries: maps the XAML namespaces the views use onto the stand-in types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
