// Stand-in for the backend server: a started in-process server, its bound address and its state.
namespace JalrenorServer;

public sealed record StartedServer(WebApplication App, string Address, ServerState State) : IAsyncDisposable
{
    public async ValueTask DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
    }
}
