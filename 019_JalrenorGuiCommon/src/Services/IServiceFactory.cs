namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Makes a new instance each call, with its [Inject] properties set. Registered by AddFactory.
/// </summary>
public interface IServiceFactory<out T>
{
    T Create();
}
