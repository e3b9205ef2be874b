/*
 * Keeps each curve publisher's border brush state in step with its assume and publisher-change
 * flags. SubscribeUpdates wires three subscriptions over the publisher change set. Parents react
 * to CanAssume and PublisherChanged and push a state to themselves and their children. Publishers
 * that are neither parent nor child react only to PublisherChanged. Children are not watched
 * directly, so their state is written only through their parent. All subscriptions live in one
 * CompositeDisposable, which is replaced on each subscribe and released by unsubscribe or dispose.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.CurveSettings.ViewModels;
using DynamicData;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

internal sealed class PublisherBorderBrushService : IPublisherBorderBrushService
{
    private CompositeDisposable? _disposables;
    private bool _disposed;

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~PublisherBorderBrushService()
    {
        Dispose(false);
    }

    public void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers)
    {
        // Disposing the previous set first keeps a repeated SubscribeUpdates call from stacking
        // duplicate handlers.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.CanAssume)
            .Select(value => value.Sender)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        curvePublishers
            .Filter(p => p.IsParent)
            .WhenPropertyChanged(p => p.PublisherChanged)
            .Select(value => value.Sender)
            .Subscribe(UpdateParentAndChildren)
            .AddTo(_disposables);

        curvePublishers
            .Filter(p => !p.IsParent && !p.IsChild)
            .WhenPropertyChanged(p => p.PublisherChanged)
            .Select(value => value.Sender)
            .Subscribe(UpdateChanged)
            .AddTo(_disposables);
    }

    public void UnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    private static void UpdateParentAndChildren(CurvePublisherViewModel curvePublisher)
    {
        // Changed outranks the assume state: a parent whose publisher changed marks itself and all
        // its children Changed, even while CanAssume is still true.
        if (curvePublisher.PublisherChanged)
        {
            SetParentAndChildren(curvePublisher, ParentChildBorderBrush.Changed, ParentChildBorderBrush.Changed);
            return;
        }

        if (curvePublisher.CanAssume)
        {
            // An assumable, unchanged parent gets the Parent brush, and its children get the Child
            // brush.
            SetParentAndChildren(curvePublisher, ParentChildBorderBrush.Parent, ParentChildBorderBrush.Child);
            return;
        }

        // With neither flag set, the parent and all its children are cleared to None.
        SetParentAndChildren(curvePublisher, ParentChildBorderBrush.None, ParentChildBorderBrush.None);
    }

    private static void SetParentAndChildren(
        CurvePublisherViewModel parent,
        ParentChildBorderBrush parentBrush,
        ParentChildBorderBrush childBrush)
    {
        parent.PublisherBorderBrush = parentBrush;
        // Every child gets the same state, so a parent with no children updates only itself.
        parent.PublicationDetails().Children.ForEach(cp => cp.PublisherBorderBrush = childBrush);
    }

    private static void UpdateChanged(CurvePublisherViewModel curvePublisher)
    {
        curvePublisher.PublisherBorderBrush =
            curvePublisher.PublisherChanged ? ParentChildBorderBrush.Changed : ParentChildBorderBrush.None;
    }

    public void Dispose()
    {
        // The finalizer is suppressed before disposal, so the finalizer's Dispose(false) cannot
        // run afterwards.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // This guard makes repeated disposal a no-op.
        if (_disposed)
            return;

        // The subscriptions are released only on an explicit Dispose and never from the finalizer
        // path.
        if (disposing)
        {
            _disposables?.Dispose();
        }
        
        _disposed = true;
    }
}
