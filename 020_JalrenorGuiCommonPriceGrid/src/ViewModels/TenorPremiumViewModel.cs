/*
 * A bindable tenor premium cell that joins a bid and an ask TenorMargin, the non-bindable
 * TenorPremiumState returned by Model(), and the grouping flags of IGroupedCell. The margins and
 * the state are created with the view model and never replaced, so bindings to the margins and
 * subscriptions to the state's update streams last as long as the cell.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels.Model;
using Prism.Mvvm;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// The bid and ask margins a publisher adds to a live price for one tenor.
/// </summary>
public class TenorPremiumViewModel : BindableBase, IGroupedCell
{
    /// <summary>
    /// One state per cell; Model() hands out this same instance, so code that raises margin updates
    /// and code that subscribes to them share it.
    /// </summary>
    private readonly TenorPremiumState _state = new();
    private bool _isCurrentUserPublisher;
    private bool _showMargins;
    private bool _isSelected;
    private bool _isParent;
    private bool _isChild;
    private GroupedCellBorderType _cellBorderType;
    private bool _isAutoUpdate;
    private bool _marginChanged;
    private bool _hasMarginErrors;

    public TenorMargin BidMargin { get; } = new();

    public TenorMargin AskMargin { get; } = new();

    // Note: This is a pass through to the contained model.
    public TenorPremiumState Model() => _state;

    /// <summary>
    /// IsCurrentUserPublisher, ShowMargins, IsSelected and HasMarginErrors raise only on a real
    /// change, while the grouping, IsAutoUpdate and MarginChanged setters raise on every set.
    /// </summary>
    public bool IsCurrentUserPublisher
    {
        get => _isCurrentUserPublisher;
        set
        {
            if (_isCurrentUserPublisher == value) return;
            _isCurrentUserPublisher = value;
            RaisePropertyChanged();
        }
    }

    public bool ShowMargins
    {
        get => _showMargins;
        set
        {
            if (_showMargins == value) return;
            _showMargins = value;
            RaisePropertyChanged();
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected == value) return;
            _isSelected = value;
            RaisePropertyChanged();
        }
    }

    public bool IsParent
    {
        get => _isParent;
        set
        {
            // Raises on every set, so setting the same grouping again still notifies bindings.
            _isParent = value;
            RaisePropertyChanged();
        }
    }

    public bool IsChild
    {
        get => _isChild;
        set
        {
            _isChild = value;
            RaisePropertyChanged();
        }
    }

    public GroupedCellBorderType CellBorderType
    {
        get => _cellBorderType;
        set
        {
            _cellBorderType = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// True while code, not the user, writes the margins.
    /// </summary>
    public bool IsAutoUpdate
    {
        get => _isAutoUpdate;
        set
        {
            _isAutoUpdate = value;
            RaisePropertyChanged();
        }
    }

    public bool MarginChanged
    {
        get => _marginChanged;
        set
        {
            _marginChanged = value;
            RaisePropertyChanged();
        }
    }

    public bool HasMarginErrors
    {
        get => _hasMarginErrors;
        set
        {
            if (_hasMarginErrors == value) return;
            _hasMarginErrors = value;
            RaisePropertyChanged();
        }
    }
}
