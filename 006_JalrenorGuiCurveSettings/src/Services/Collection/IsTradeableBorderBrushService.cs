/*
 * Does the same job as the publishable brush service, but for tradeability. It watches
 * CanEditIsTradeable and IsTradeableChanged and writes IsTradeableBorderBrush. Parent-level edits
 * and publisher-level changes repaint a parent together with its children, while all other changes
 * repaint just the affected row. Subscriptions live in one CompositeDisposable that is rebuilt by
 * SubscribeUpdates and released by UnsubscribeUpdates or Dispose.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.CurveSettings.ViewModels;
using CompositeDisposable = System.Reactive.Disposables.CompositeDisposable;
using Disposable = System.Reactive.Disposables.Disposable;
using DynamicData;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

/// <inheritdoc/>
internal sealed class IsTradeableBorderBrushService : IIsTradeableBorderBrushService
{
    /// <summary>
    /// This is null before the first SubscribeUpdates call, so disposal is null-conditional.
    /// </summary>
    private CompositeDisposable _disposables;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~IsTradeableBorderBrushService()
    {
        // The finalizer path leaves managed subscriptions alone.
        Dispose(false);
    }

    /// <inheritdoc cref="IIsTradeableBorderBrushService.SubscribeUpdates"/>
    public void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers)
    {
        // Re-subscribing first drops the old handlers, so a replaced source stream no longer
        // drives the brushes.
        _disposables?.Dispose();
        _disposables = [];

        // When CanEditIsTradeable toggles on a parent, the parent and its children are repainted.
        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.CanEditIsTradeable)
            .Select(value => value.Sender)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        // Only publisher-level tradeable changes on a parent reach the family repaint. The
        // complementary filter below catches the rest.
        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.IsTradeableChanged)
            .Select(value => value.Sender)
            .Where(p => p.PublisherChanged)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        // Rows that are neither parent nor child only update themselves.
        curvePublishers
            .Filter(p => !p.IsParent && !p.IsChild)
            .WhenPropertyChanged(p => p.IsTradeableChanged)
            .Select(value => value.Sender)
            .Subscribe(UpdateChanged)
            .AddTo(_disposables);

        // Here PublisherChanged is false, so only the changed parent or child row is repainted.
        curvePublishers
            .Filter(p => p.IsParent || p.IsChild)
            .WhenPropertyChanged(p => p.IsTradeableChanged)
            .Select(value => value.Sender)
            .Where(p => !p.PublisherChanged)
            .Subscribe(UpdateChanged)
            .AddTo(_disposables);
    }

    public void UnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    private static void UpdateParentAndChildren(CurvePublisherViewModel curvePublisher)
    {
        // Changed wins over editability. For example, a non-editable parent with a pending change
        // paints itself and all children Changed rather than None.
        if (curvePublisher.IsTradeableChanged)
        {
            UpdateParentAndChildren(curvePublisher, 
                ParentChildBorderBrush.Changed,
                ParentChildBorderBrush.Changed);
            return;
        } 

        if (curvePublisher.CanEditIsTradeable)
        {
            UpdateParentAndChildren(curvePublisher, 
                ParentChildBorderBrush.Parent,
                ParentChildBorderBrush.Child);
        }
        else
        {
            UpdateParentAndChildren(curvePublisher, 
                ParentChildBorderBrush.None,
                ParentChildBorderBrush.None);
        }
    }

    /// <summary>
    /// A parent's children come from PublicationDetails(); with an empty list only the parent is
    /// set.
    /// </summary>
    private static void UpdateParentAndChildren(CurvePublisherViewModel parent, ParentChildBorderBrush parentBrush, ParentChildBorderBrush childBrush)
    {
        parent.IsTradeableBorderBrush = parentBrush;
        parent.PublicationDetails().Children.ForEach(cp =>
        {
            cp.IsTradeableBorderBrush = childBrush;
        });
    }
        
    private static void UpdateChanged(CurvePublisherViewModel curvePublisher)
    {
        // Clearing a change sets None, not the Parent or Child brush.
        curvePublisher.IsTradeableBorderBrush = curvePublisher.IsTradeableChanged
            ? ParentChildBorderBrush.Changed
            : ParentChildBorderBrush.None;
    }

    /// <inheritdoc cref="IDisposable.Dispose()"/>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }
    
    // dispose pattern
    private void Dispose(bool disposing)
    {
        // Makes Dispose idempotent.
        if (_disposed)
            return;

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
