using Jalrenor.Gui.Common.Services;
using System.Reactive.Linq;
namespace Jalrenor.Tests.Support;
public class SmokeTests
{
    [Fact]
    public async Task Connects()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var user = await host.Get<ICurveControlService>().CurrentUser.FirstAsync();
        Assert.Equal("admin", user.UserName);
    }
}
