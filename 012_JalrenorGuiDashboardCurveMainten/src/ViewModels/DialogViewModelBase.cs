/*
 * Implements INotifyDataErrorInfo over a public dictionary of property names to messages.
 * GetErrors with a null or empty name returns all messages flattened, and an unknown name an empty
 * array. Changing Errors raises nothing, so callers must call InvokeErrorsChanged afterwards.
 */
using System.Collections;
using System.ComponentModel;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class DialogViewModelBase : BindableBase, INotifyDataErrorInfo
{
    public Dictionary<string, IList<string>> Errors { get; } = new();

    public bool HasErrors => Errors is {Count: > 0};

    public IEnumerable GetErrors(string? propertyName)
    {
        if (string.IsNullOrEmpty(propertyName))
        {
            return Errors.Values.SelectMany(error => error);
        }

        if (Errors != null && Errors.TryGetValue(propertyName, out var errors))
        {
            return errors;
        }

        return Array.Empty<string>();
    }

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    public void InvokeErrorsChanged(string propertyName)
    {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }
}
