/*
 * Streams validation properties from a dialog view model; the contravariant parameter lets an
 * observer of a base view model serve derived ones.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

public interface IValidationPropertyObserver<in TViewModel>
where TViewModel : DialogViewModelBase
{
    IObservable<ValidationProperty> ObserveValidationProperties(TViewModel viewModel);
}
