using Prism.Mvvm;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// An editable price: Value is the price in force, EditValue what the editor shows while typing,
/// ServerValue the last price the server sent. Setters raise only on a real change.
/// </summary>
public class EditablePrice : BindableBase
{
    private decimal? _value;
    private decimal? _editValue;
    private decimal? _serverValue;
    private bool _isEditable;

    public decimal? Value
    {
        get => _value;
        set
        {
            if (_value == value) return;
            _value = value;
            RaisePropertyChanged();
        }
    }

    public decimal? EditValue
    {
        get => _editValue;
        set
        {
            if (_editValue == value) return;
            _editValue = value;
            RaisePropertyChanged();
        }
    }

    public decimal? ServerValue
    {
        get => _serverValue;
        set
        {
            if (_serverValue == value) return;
            _serverValue = value;
            RaisePropertyChanged();
        }
    }

    public bool IsEditable
    {
        get => _isEditable;
        set
        {
            if (_isEditable == value) return;
            _isEditable = value;
            RaisePropertyChanged();
        }
    }
}
