/*
 * Observes validation of a product editor view model as strings, and ClearErrors takes the same
 * view model type.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation;

public interface IProductValidationService
{
    IObservable<string> ObserveValidation(ProductEditorViewModel viewModel);

    void ClearErrors(ProductEditorViewModel viewModel);
}
