/*
 * Observes validation of a dialog view model as Unit notifications, and ClearErrors accepts any
 * DialogViewModelBase, not only TViewModel.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using System;
using System.Reactive;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

public interface IValidationService<in TViewModel>
where TViewModel : DialogViewModelBase
{
    IObservable<Unit> ObserveValidation(TViewModel viewModel);
    void ClearErrors(DialogViewModelBase viewModel);
}
