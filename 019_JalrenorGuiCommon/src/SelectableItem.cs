using System.ComponentModel;

namespace Jalrenor.Gui.Common;

/// <summary>
/// A filter list item with a display text, an id and a selection flag that notifies.
/// </summary>
public abstract class SelectableItem<T> : IGroupingItem, INotifyPropertyChanged
{
    private bool _isSelected;

    protected SelectableItem(string displayText, bool isGroupingItem, T id)
    {
        DisplayText = displayText;
        IsGroupingItem = isGroupingItem;
        Id = id;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public string DisplayText { get; }

    public bool IsGroupingItem { get; }

    public T Id { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
        }
    }
}
