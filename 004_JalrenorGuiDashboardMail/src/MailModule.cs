/*
 * Registers the mail services in the dependency container as singletons, so one
 * DistributionListParser instance is shared and is injected into the single MailService through
 * its constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Mail.Services;
using ServiceCollection.Extensions.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.Mail
{
    [ExcludeFromCodeCoverage]
    public class MailModule : Module
    {
        protected override void Load(IServiceCollection services)
        {
            base.Load(services);

            services.AddSingleton<IDistributionListParser, DistributionListParser>();
            services.AddSingleton<IMailService, MailService>();
        }
    }
}
