using System.Reactive.Disposables;

namespace Jalrenor.Gui.Common.Extensions;

public static class DisposableExtensions
{
    /// <summary>
    /// Adds the subscription to the composite, so it ends when the composite is disposed.
    /// </summary>
    public static T AddTo<T>(this T disposable, CompositeDisposable compositeDisposable) where T : IDisposable
    {
        compositeDisposable.Add(disposable);
        return disposable;
    }
}
