/*
 * Fills the tool bar header view model once, at construction, with the environment name, the
 * system status view model and a version label. It also wires the window-closing command so that
 * closing the window disposes the service provider asynchronously when the provider supports that.
 */
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;
using Jalrenor.ServiceContracts;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

internal class ToolBarHeaderViewModelController : IToolBarHeaderViewModelController
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger _log;

    public ToolBarHeaderViewModel ViewModel { get; } = new();

    public ToolBarHeaderViewModelController(
        IServiceProvider serviceProvider,
        IConfigProvider configProvider,
        IJalrenorSystemStatusViewModelController jalrenorSystemStatusController,
        IPackageInfoProvider packageInfoProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _serviceProvider = serviceProvider;
        
        ViewModel.EnvironmentName = configProvider.Configuration.EnvironmentName;
        ViewModel.JalrenorSystemStatus = jalrenorSystemStatusController.ViewModel;
        // A network-deployed package shows its four-part version, for example 1.4.0.12. Any other
        // run shows the fixed development label.
        ViewModel.Version = packageInfoProvider.IsNetworkDeployment
            ? GetPackageVersionString(packageInfoProvider.PackageVersion)
            : "Development Build";
        ViewModel.WindowClosingCommand = new DelegateCommand(OnWindowClosing);
    }

    private static string GetPackageVersionString(Windows.ApplicationModel.PackageVersion packageVersion)
    {
        return $"{packageVersion.Major}.{packageVersion.Minor}.{packageVersion.Build}.{packageVersion.Revision}";
    }

    private async void OnWindowClosing()
    {
        _log.Info("Window Closing. Disposing Services..");
        
        // The handler is async void, so its caller is not held until disposal finishes. A provider
        // that is not IAsyncDisposable is left alone after the first log line.
        if (_serviceProvider is not IAsyncDisposable disposable)
        {
            return;
        }

        await disposable.DisposeAsync().ConfigureAwait(false);
        
        _log.Info("Window Closing. Services disposed");
    }
}
