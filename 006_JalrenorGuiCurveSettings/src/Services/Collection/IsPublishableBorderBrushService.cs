/*
 * Keeps each curve publisher's IsPublishableBorderBrush in step with its publishable state.
 * SubscribeUpdates takes a DynamicData change-set stream and sets up four property-change
 * subscriptions, split by whether a row is a parent, a child or standalone. Parents whose
 * editability changes, or whose change is publisher-level, repaint themselves and all their
 * children; other changes repaint only the row that changed. All subscriptions share one
 * CompositeDisposable, which each SubscribeUpdates call replaces and UnsubscribeUpdates or Dispose
 * releases.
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
internal sealed class IsPublishableBorderBrushService : IIsPublishableBorderBrushService
{
    /// <summary>
    /// Holds the subscriptions from the latest SubscribeUpdates call; it is null until that first
    /// call, so every disposal uses ?.
    /// </summary>
    private CompositeDisposable _disposables;
    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~IsPublishableBorderBrushService()
    {
        // Passing false skips the managed subscriptions and only sets the disposed flag.
        Dispose(false);
    }

    /// <inheritdoc cref="IIsPublishableBorderBrushService.SubscribeUpdates"/>
    public void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers)
    {
        // Releasing the previous set first means a second SubscribeUpdates call does not leave
        // handlers from the earlier stream attached.
        _disposables?.Dispose();
        _disposables = [];
            
        // Any CanEditIsPublishable change on a parent repaints the parent and its children as
        // Changed, Parent/Child or None.
        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.CanEditIsPublishable)
            .Select(value => value.Sender)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        // This handles publisher-level changes on parents. When PublisherChanged is false, the
        // fourth subscription handles the same event, so each parent change goes down exactly one
        // path.
        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.IsPublishableChanged)
            .Select(value => value.Sender)
            .Where(p => p.PublisherChanged)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        // Standalone rows have no family, so they only toggle their own brush.
        curvePublishers
            .Filter(p => !p.IsParent && !p.IsChild)
            .WhenPropertyChanged(p => p.IsPublishableChanged)
            .Select(value => value.Sender)
            .Subscribe(UpdateChanged)
            .AddTo(_disposables);

        // A non-publisher-level change on a parent or child repaints only that row, so editing one
        // child does not restyle its siblings.
        curvePublishers
            .Filter(p => p.IsParent || p.IsChild)
            .WhenPropertyChanged(p => p.IsPublishableChanged)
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
        // A pending change outranks editability. For example, a parent with IsPublishableChanged
        // true and CanEditIsPublishable false still gives Changed to itself and every child.
        if (curvePublisher.IsPublishableChanged)
        {
            UpdateParentAndChildren(curvePublisher,
                ParentChildBorderBrush.Changed,
                ParentChildBorderBrush.Changed);

            return;
        }

        if (curvePublisher.CanEditIsPublishable)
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
    /// The parent is set first, then each entry in PublicationDetails().Children; a parent with no
    /// children updates only itself.
    /// </summary>
    private static void UpdateParentAndChildren(CurvePublisherViewModel parent, ParentChildBorderBrush parentBrush, ParentChildBorderBrush childBrush)
    {
        parent.IsPublishableBorderBrush = parentBrush;
        parent.PublicationDetails().Children.ForEach(cp =>
        {
            cp.IsPublishableBorderBrush = childBrush;
        });
    }
        
    /// <summary>
    /// Gives Changed or None, never Parent or Child, even for rows inside a family.
    /// </summary>
    private static void UpdateChanged(CurvePublisherViewModel curvePublisher)
    {
        curvePublisher.IsPublishableBorderBrush = curvePublisher.IsPublishableChanged
            ? ParentChildBorderBrush.Changed
            : ParentChildBorderBrush.None;
    }

    /// <inheritdoc cref="IDisposable.Dispose()"/>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // Repeated Dispose calls return here, so the subscriptions are released at most once.
        if (_disposed)
            return;

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
