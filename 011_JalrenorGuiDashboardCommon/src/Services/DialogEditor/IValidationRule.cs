/*
 * A rule over a notifying view model. ObservePropertyChanged streams the view model when it
 * changes, and Validate returns a message string.
 */
using System;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public interface IValidationRule<T> where T : INotifyPropertyChanged {
    IObservable<T> ObservePropertyChanged(T viewModel);

    string Validate(T viewModel);
}
