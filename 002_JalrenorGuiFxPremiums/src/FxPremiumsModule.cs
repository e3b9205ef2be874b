/*
 * Registers the FX premiums screen with the dependency-injection container as a module: the view
 * and its view-model controller are singletons, so the container builds each once and reuses it.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Fx.Premiums.Controllers;
using Jalrenor.Gui.Fx.Premiums.ViewModels;
using Jalrenor.Gui.Fx.Premiums.Views;
using Microsoft.Extensions.DependencyInjection;
using static Microsoft.Extensions.DependencyInjection.AddPropertyInjectedServicesExtension;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Fx.Premiums;
[ExcludeFromCodeCoverage]
public class FxPremiumsModule : Module
{
   protected override void Load(IServiceCollection services)
   {
      base.Load(services);

      services.AddSingleton<FxPremiumsView>();
      services.AddSingleton<IFxPremiumsViewModelController, FxPremiumsViewModelController>();
      services.AddPropertyInjectedServices();
   }
}
