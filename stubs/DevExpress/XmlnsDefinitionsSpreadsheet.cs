// Stand-in for the DevExpress WPF libraries: maps the spreadsheet and bars XAML namespaces onto the stand-in types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/spreadsheet", "DevExpress.Xpf.Spreadsheet")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/spreadsheet", "DevExpress.Xpf.Spreadsheet.Menu")]
