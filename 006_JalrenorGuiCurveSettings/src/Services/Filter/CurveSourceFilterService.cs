/*
 * Holds the current curve-source filter in a BehaviorSubject, so every Filter subscriber at once
 * receives the latest value. That value starts as All with its enum description as text. Set
 * pushes new values, and Dispose releases the subject once.
 */
using System;
using Jalrenor.Gui.CurveSettings.ViewModels;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.CurveSettings.Services.Filter;

/// <inheritdoc cref="ICurveSourceFilterService"/>
internal sealed class CurveSourceFilterService : ICurveSourceFilterService
{
    /// <summary>
    /// Seeding with All lets downstream combinators such as CombineLatest get a source value
    /// without waiting for a Set call.
    /// </summary>
    private readonly BehaviorSubject<CurveSourceFilterArgs> _subject = new(new CurveSourceFilterArgs(EnumExtensions.ToEnumDescription(CurveSource.All), CurveSource.All));
    private bool _disposed;

    /// <inheritdoc cref="ICurveSourceFilterService.Filter"/>
    public IObservable<CurveSourceFilterArgs> Filter => _subject;

    /// <inheritdoc cref="ICurveSourceFilterService.Set"/>
    public void Set(CurveSource source, string filterText)
    {
        // The constructor takes (filterText, source), which is the reverse of Set's parameter
        // order.
        _subject.OnNext(new CurveSourceFilterArgs(filterText, source));
    }

    /// <inheritdoc cref="IDisposable.Dispose"/>
    public void Dispose()
    {
        if (_disposed)
            return;

        // After this, calling Set would make the subject throw ObjectDisposedException.
        _subject.Dispose();

        _disposed = true;
    }
}

/// <summary>
/// Represents filter set values
/// </summary>
public class CurveSourceFilterArgs(string filterText, CurveSource curveSource)
{
    /// <summary>
    /// A filter text
    /// </summary>
    public string FilterText { get; } = filterText;

    /// <summary>
    /// Curve source
    /// </summary>
    public CurveSource CurveSource { get; } = curveSource;
}
