/*
 * Holds the bindable state of one curve publisher row: names, the publish, trade, visible and
 * externally-sourced flags, a changed marker per flag, edit and show permissions, parent/child
 * border brushes and an optional inactivity timeout. Each property setter stores its value and
 * raises PropertyChanged through the Prism base class; some setters return first when the value is
 * unchanged, others raise on every assignment. The instance owns the IDisposable passed to its
 * constructor and disposes it once, on the first explicit Dispose call. A few members are plain
 * auto-properties or a method and raise no change notification.
 */
using Jalrenor.Gui.CurveSettings.Common;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.CurveSettings.ViewModels
{
    public sealed class CurvePublisherViewModel : BindableBase, IDataSourceItem, IDisposable, ISubscribeUpdates
    {
        /// <summary>
        /// Owned by this view model: Dispose(true) disposes it, and nothing else here uses it. A
        /// null controller would make the first explicit Dispose call throw a
        /// NullReferenceException.
        /// </summary>
        private readonly IDisposable _controller;
        private string _priceCurveName;
        private string _publisherName;
        private bool _assumedByParent;
        private ParentChildBorderBrush _publisherBorderBrush;
        private ParentChildBorderBrush _isPublishableBorderBrush;
        private ParentChildBorderBrush _isTradeableBorderBrush;
        private bool _publisherChanged;
        private bool _isExternallySourced;
        private bool _isPublishable;
        private bool _isTradeable;
        private bool _isVisible;

        private bool _inheritMargins;
        private bool _canEditInheritMargins;
        private bool _showInheritMargins;
        private bool _showIsExternallySourced;
        private bool _isExternallySourcedChanged;
        private bool _isPublishableChanged;
        private bool _isTradeableChanged;
        private bool _isVisibleChanged;
        private bool _canEditIsExternallySourced;
        private bool _canEditIsTradeable;
        private bool _canEditIsPublishable;
        private bool _canSeeIsVisible;
        private bool _hasChanged;
        private bool _isInFilter;
        private bool _canUpdateCurve;
        private bool _canAssume;
        private bool _isManualCurveEdit;
        private bool _isParent;
        private bool _isChild;
        private bool _subscribeUpdates;
        /// <summary>
        /// Created once together with the view model and never reassigned; PublicationDetails()
        /// hands out this field.
        /// </summary>
        private readonly CurvePublicationDetails _publicationDetails = new();
        /// <summary>
        /// Set at the end of the first Dispose(bool) pass, so later Dispose calls or the finalizer
        /// return without disposing the controller again.
        /// </summary>
        private bool _disposed;
        private int? _externallySourcedInactivityTimeoutMinutes;
        private bool _canEditExternallySourcedInactivityTimeout;
        private bool _externallySourcedInactivityTimeoutChanged;
        private bool _canEditIsVisible;

        /// <summary>
        /// No null check: the controller is stored as given and used only during disposal.
        /// </summary>
        public CurvePublisherViewModel(IDisposable controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// The finalizer passes false, so it only marks the instance disposed and never touches
        /// _controller, which may itself already have been finalized by then.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~CurvePublisherViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// A method rather than a property, so XAML bindings cannot target it directly; it returns
        /// the field created at construction.
        /// </summary>
        public CurvePublicationDetails PublicationDetails()
        {
            return _publicationDetails;
        }

        /// <summary>
        /// AssumeCommand and PublisherType are plain auto-properties with no PropertyChanged, so a
        /// value assigned after a binding has read them is not pushed to the view.
        /// </summary>
        public DelegateCommand AssumeCommand { get; set; }

        public CurvePublisherType PublisherType { get; set; }

        /// <summary>
        /// Unguarded setter: assigning the same name again still raises PropertyChanged, which
        /// makes bindings re-read it.
        /// </summary>
        public string PriceCurveName
        {
            get => _priceCurveName;
            set
            {
                _priceCurveName = value;
                RaisePropertyChanged(nameof(PriceCurveName));
            }
        }

        public string PublisherName
        {
            get => _publisherName;
            set
            {
                _publisherName = value;
                RaisePropertyChanged(nameof(PublisherName));
            }
        }

        /// <summary>
        /// Guarded setter: with IsPublishable already true, setting true returns before the raise,
        /// so no PropertyChanged fires; setting false stores it and raises once.
        /// </summary>
        public bool IsPublishable
        {
            get => _isPublishable;
            set
            {
                if (_isPublishable == value) return;

                _isPublishable = value;
                RaisePropertyChanged(nameof(IsPublishable));
            }
        }

        public bool IsExternallySourced
        {
            get => _isExternallySourced;
            set
            {
                if (_isExternallySourced == value) return;

                _isExternallySourced = value;
                RaisePropertyChanged(nameof(IsExternallySourced));
            }
        }

        public bool IsTradeable
        {
            get => _isTradeable;
            set
            {
                if (_isTradeable == value) return;
                
                _isTradeable = value;
                RaisePropertyChanged(nameof(IsTradeable));
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;
                
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Unlike the guarded flags above, InheritMargins raises on every assignment, including
        /// repeats of the current value.
        /// </summary>
        public bool InheritMargins
        {
            get => _inheritMargins;
            set
            {
                _inheritMargins = value;
                RaisePropertyChanged(nameof(InheritMargins));
            }
        }

        /// <summary>
        /// Guarded like the value flags; AssumeCommand is assigned separately and this class does
        /// not link the two.
        /// </summary>
        public bool AssumedByParent
        {
            get => _assumedByParent;
            set
            {
                if (_assumedByParent == value) return;
                
                _assumedByParent = value;
                RaisePropertyChanged(nameof(AssumedByParent));
            }
        }

        /// <summary>
        /// The Changed flags that follow are stored apart from the values they describe; this class
        /// never sets them itself, so whoever edits a value also decides whether to mark it
        /// changed.
        /// </summary>
        public bool PublisherChanged
        {
            get => _publisherChanged;
            set
            {
                if (_publisherChanged == value) 
                    return;
                
                _publisherChanged = value;
                RaisePropertyChanged(nameof(PublisherChanged));
            }
        }

        public bool IsExternallySourcedChanged
        {
            get => _isExternallySourcedChanged;
            set
            {
                if (_isExternallySourcedChanged == value) 
                    return;

                _isExternallySourcedChanged = value;
                RaisePropertyChanged(nameof(IsExternallySourcedChanged));
            }
        }

        public bool IsPublishableChanged
        {
            get => _isPublishableChanged;
            set
            {
                if (_isPublishableChanged == value) 
                    return;

                _isPublishableChanged = value;
                RaisePropertyChanged(nameof(IsPublishableChanged));
            }
        }

        public bool IsTradeableChanged
        {
            get => _isTradeableChanged;
            set
            {
                if (_isTradeableChanged == value) 
                    return;

                _isTradeableChanged = value;
                RaisePropertyChanged(nameof(IsTradeableChanged));
            }
        }

        public bool IsVisibleChanged
        {
            get => _isVisibleChanged;
            set
            {
                if (_isVisibleChanged == value)
                    return;
                
                _isVisibleChanged = value;
                RaisePropertyChanged(nameof(IsVisibleChanged));
            }
        }

        /// <summary>
        /// HasChanged is not computed from the per-field Changed flags, so the caller has to set it
        /// to keep it consistent with them.
        /// </summary>
        public bool HasChanged
        {
            get => _hasChanged;
            set
            {
                if (_hasChanged == value)
                    return;

                _hasChanged = value;
                RaisePropertyChanged(nameof(HasChanged));
            }
        }

        /// <summary>
        /// Guarded, so assigning the same membership value again raises nothing.
        /// </summary>
        public bool IsInFilter
        {
            get => _isInFilter;
            set
            {
                if (_isInFilter == value) 
                    return;

                _isInFilter = value;
                RaisePropertyChanged(nameof(IsInFilter));
            }
        }

        public bool CanEditInheritMargins
        {
            get => _canEditInheritMargins;
            set
            {
                _canEditInheritMargins = value;
                RaisePropertyChanged(nameof(CanEditInheritMargins));
            }
        }

        public bool ShowInheritMargins
        {
            get => _showInheritMargins;
            set
            {
                _showInheritMargins = value;
                RaisePropertyChanged(nameof(ShowInheritMargins));
            }
        }

        /// <summary>
        /// Edit permissions are mixed: CanEditIsExternallySourced and CanEditIsTradeable skip equal
        /// values, while CanEditIsPublishable, CanEditIsVisible and CanEditInheritMargins raise on
        /// every set.
        /// </summary>
        public bool CanEditIsExternallySourced
        {
            get => _canEditIsExternallySourced;
            set
            {
                if (_canEditIsExternallySourced == value) 
                    return;

                _canEditIsExternallySourced = value;
                RaisePropertyChanged(nameof(CanEditIsExternallySourced));
            }
        }

        public bool ShowIsExternallySourced
        {
            get => _showIsExternallySourced;
            set
            {
                _showIsExternallySourced = value;
                RaisePropertyChanged(nameof(ShowIsExternallySourced));
            }
        }

        /// <summary>
        /// No backing field or notification: a change made after the view has bound is not
        /// reported.
        /// </summary>
        public bool HasManualInputCurve { get; set; }

        public bool CanEditIsTradeable
        {
            get => _canEditIsTradeable;
            set
            {
                if (_canEditIsTradeable == value) 
                    return;

                _canEditIsTradeable = value;
                RaisePropertyChanged(nameof(CanEditIsTradeable));
            }
        }

        public bool CanEditIsPublishable
        {
            get => _canEditIsPublishable;
            set
            {
                _canEditIsPublishable = value;
                RaisePropertyChanged(nameof(CanEditIsPublishable));
            }
        }

        public bool CanSeeIsVisible
        {
            get => _canSeeIsVisible;
            set
            {
                _canSeeIsVisible = value;
                RaisePropertyChanged(nameof(CanSeeIsVisible));
            }
        }

        public bool CanEditIsVisible
        {
            get => _canEditIsVisible;
            set
            {
                _canEditIsVisible = value;
                RaisePropertyChanged(nameof(CanEditIsVisible));
            }
        }

        public bool CanUpdateCurve
        {
            get => _canUpdateCurve;
            set
            {
                _canUpdateCurve = value;
                RaisePropertyChanged(nameof(CanUpdateCurve));
            }
        }

        public bool CanAssume
        {
            get => _canAssume;
            set
            {
                _canAssume = value;
                RaisePropertyChanged(nameof(CanAssume));
            }
        }
        public bool IsParent
        {
            get => _isParent;
            set
            {
                _isParent = value;
                RaisePropertyChanged(nameof(IsParent));
            }
        }

        /// <summary>
        /// IsParent and IsChild are independent fields, so nothing here stops both being true or
        /// both false.
        /// </summary>
        public bool IsChild
        {
            get => _isChild;
            set
            {
                _isChild = value;
                RaisePropertyChanged(nameof(IsChild));
            }
        }

        /// <summary>
        /// Brush setters raise on every assignment without comparing, so assigning the same
        /// ParentChildBorderBrush again still notifies.
        /// </summary>
        public ParentChildBorderBrush PublisherBorderBrush
        {
            get => _publisherBorderBrush;
            set
            {
                _publisherBorderBrush = value;
                RaisePropertyChanged(nameof(PublisherBorderBrush));
            }
        }

        public ParentChildBorderBrush IsPublishableBorderBrush
        {
            get => _isPublishableBorderBrush;
            set
            {
                _isPublishableBorderBrush = value;
                RaisePropertyChanged(nameof(IsPublishableBorderBrush));
            }
        }

        public ParentChildBorderBrush IsTradeableBorderBrush
        {
            get => _isTradeableBorderBrush;
            set
            {
                _isTradeableBorderBrush = value;
                RaisePropertyChanged(nameof(IsTradeableBorderBrush));
            }
        }

        /// <summary>
        /// Stored and announced only; nothing in this class acts on the value.
        /// </summary>
        public bool SubscribeUpdates
        {
            get => _subscribeUpdates;
            set
            {
                _subscribeUpdates = value;
                RaisePropertyChanged(nameof(SubscribeUpdates));
            }
        }

        public bool IsManualCurveEdit
        {
            get => _isManualCurveEdit;
            set
            {
                _isManualCurveEdit = value;
                RaisePropertyChanged(nameof(IsManualCurveEdit));
            }
        }

        /// <summary>
        /// Nullable comparison: null to null or 30 to 30 is a no-op, while null to 30 or 30 to null
        /// stores and raises. There is no range check, so zero or negative minutes are accepted as
        /// given.
        /// </summary>
        public int? ExternallySourcedInactivityTimeoutMinutes
        {
            get => _externallySourcedInactivityTimeoutMinutes;
            set
            {
                if (_externallySourcedInactivityTimeoutMinutes == value) 
                    return;

                _externallySourcedInactivityTimeoutMinutes = value;
                RaisePropertyChanged(nameof(ExternallySourcedInactivityTimeoutMinutes));
            }
        }
        /// <summary>
        /// Guarded bool; paired with the timeout value above but not linked to it in this class.
        /// </summary>
        public bool CanEditExternallySourcedInactivityTimeout
        {
            get => _canEditExternallySourcedInactivityTimeout;
            set
            {
                if (_canEditExternallySourcedInactivityTimeout == value) 
                    return;

                _canEditExternallySourcedInactivityTimeout = value;
                RaisePropertyChanged(nameof(CanEditExternallySourcedInactivityTimeout));
            }
        }

        public bool ExternallySourcedInactivityTimeoutChanged
        {
            get => _externallySourcedInactivityTimeoutChanged;
            set
            {
                if (_externallySourcedInactivityTimeoutChanged == value)
                    return;

                _externallySourcedInactivityTimeoutChanged = value;
                RaisePropertyChanged(nameof(ExternallySourcedInactivityTimeoutChanged));
            }

        }

        /// <summary>
        /// SuppressFinalize runs first, so the finalizer is skipped even though Dispose(true)
        /// follows; if _controller.Dispose throws, _disposed stays false and a later Dispose call
        /// tries again.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; the disposing argument tells the two paths apart.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Only the explicit path disposes the owned controller.
            if (disposing) 
                _controller.Dispose();

            _disposed = true;
        }
    }
}
