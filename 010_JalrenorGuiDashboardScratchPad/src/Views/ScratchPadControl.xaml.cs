using DevExpress.XtraSpreadsheet.Services;
using Jalrenor.Gui.Dashboard.ScratchPad.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Views;

[ExcludeFromCodeCoverage]
public partial class ScratchPadControl
{
    /// <summary>
    /// Service substitution waits for Loaded because the spreadsheet's template and services are
    /// only available once the control is in the visual tree.
    /// </summary>
    public ScratchPadControl()
    {
        InitializeComponent();
        Spreadsheet.Loaded += SpreadsheetOnLoaded;
    }


    private void SpreadsheetOnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // The element’s template must be applied before the Spreadsheet service can be obtained
        Spreadsheet.ApplyTemplate();

        // The service needs to be replaced when the framework has loaded any other services as there is no opportunity to remove or replace a service once it has been set.
        Dispatcher.BeginInvoke(new Action(SubstituteService), DispatcherPriority.Background);
    }

    private void SubstituteService()
    {
        // Replace spreadsheet command service with our own specialised command service to support trapping commands such as Fill and Clipboard operations
        var originalFactoryService = (ISpreadsheetCommandFactoryService)Spreadsheet.GetService(typeof(ISpreadsheetCommandFactoryService))!;
        // The original factory is passed in so it is still reachable after it has been replaced.
        CustomCommandFactoryService customFactoryService = new(originalFactoryService);
        Spreadsheet.ReplaceService<ISpreadsheetCommandFactoryService>(customFactoryService);
        // Control is assigned only after ReplaceService returns, so the custom service has no
        // control during the replacement.
        customFactoryService.Control = Spreadsheet;
    }
}
