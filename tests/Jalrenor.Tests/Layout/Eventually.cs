namespace Jalrenor.Tests.Layout;

internal static class Eventually
{
    /// <summary>Waits up to ten seconds for work the program runs on timers or after an await.</summary>
    public static async Task True(Func<bool> condition)
    {
        for (var waited = 0; !condition(); waited += 50)
        {
            Assert.True(waited < 10_000, "condition not met within 10 s");
            await Task.Delay(50);
        }
    }
}
