/*
 * Keeps a view model's error dictionary in step with its property values. The constructor loads
 * the rule provider's rules into the property validation service once; ObserveValidation then
 * validates each ValidationProperty the property observer emits, writes the result into Errors and
 * raises ErrorsChanged for that property. ClearErrors wipes all errors and notifies each property
 * that had any.
 */
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

internal class ValidationService<T> : IValidationService<T> where T : DialogViewModelBase
{
    private readonly IValidationPropertyObserver<T> _propertyObserver;
    private readonly IPropertyValidationService _propertyValidationService;

    public ValidationService(IRuleProvider<T> ruleProvider, IValidationPropertyObserver<T> propertyObserver,
        IPropertyValidationService propertyValidationService)
    {
        _propertyObserver = propertyObserver;
        _propertyValidationService = propertyValidationService;
        _propertyValidationService.InitializeRules(ruleProvider.ValidationRules);
    }

    public IObservable<Unit> ObserveValidation(T viewModel)
    {
        return Observable.Create<Unit>(obs =>
        {
            var disposable = _propertyObserver.ObserveValidationProperties(viewModel).Subscribe(value =>
            {
                ValidateAndUpdateErrors(viewModel, value, out var exception);

                // A validation failure ends the returned sequence with OnError instead of throwing
                // inside the observer's callback; a success only signals that the errors were
                // refreshed.
                if (exception is null)
                    obs.OnNext(Unit.Default);
                else
                    obs.OnError(exception);
            });
            return () => { disposable.Dispose(); };
        });
    }

    public void ClearErrors(DialogViewModelBase viewModel)
    {
        // Keys are copied before Clear so each formerly failing property can still be notified
        // afterward.
        var propertyNames = viewModel.Errors.Keys.ToList();
        viewModel.Errors.Clear();

        foreach (var propertyName in propertyNames)
        {
            viewModel.InvokeErrorsChanged(propertyName);
        }
    }

    private void ValidateAndUpdateErrors(DialogViewModelBase viewModel, ValidationProperty validationProperty,
        out Exception exception)
    {
        try
        {
            // A property marked as needing no validation gets an empty list, which removes any
            // error it held.
            var errors = !validationProperty.RequiresValidation
                ? Array.Empty<string>()
                : _propertyValidationService.Validate(validationProperty.PropertyName, validationProperty.Value);

            UpdateErrors(viewModel, validationProperty.PropertyName, errors);

            exception = null;
        }
        catch (Exception ex)
        {
            exception = ex;
        }
    }

    private static void UpdateErrors(DialogViewModelBase viewModel, string propertyName, IList<string> errors)
    {
        // Removing first drops stale messages; an empty or null list leaves the property without
        // an entry, yet ErrorsChanged is still raised.
        viewModel.Errors.Remove(propertyName);

        if (errors is {Count: > 0})
            viewModel.Errors.Add(propertyName, errors);

        viewModel.InvokeErrorsChanged(propertyName);
    }
}
