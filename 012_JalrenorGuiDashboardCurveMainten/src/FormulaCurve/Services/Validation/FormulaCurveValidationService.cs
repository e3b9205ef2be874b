/*
 * Validates the formula curve editor by merging the common price-curve validation stream with a
 * formula-specific stream that re-checks PriceFormula each time it changes. ObserveValidation
 * loads the provider's rules into the property validation service before it builds either stream.
 * Each formula check replaces that property's entry in the price-curve view model's Errors and
 * then emits the property name. An exception raised while validating ends the stream through
 * OnError.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using DynamicData.Kernel;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;

public class FormulaCurveValidationService(
    IPriceCurveValidationService priceCurveValidationService,
    IPropertyValidationService propertyValidationService,
    IFormulaCurveValidationRuleProvider ruleProvider) : IFormulaCurveValidationService
{
    private readonly IPriceCurveValidationService _priceCurveValidationService = priceCurveValidationService;
    private readonly IPropertyValidationService _propertyValidationService = propertyValidationService;
    private readonly IFormulaCurveValidationRuleProvider _ruleProvider = ruleProvider;

    /// <summary>
    /// The null! default means this must be assigned before ObserveValidation. It is read both when
    /// that call runs and again in each later validation callback.
    /// </summary>
    public FormulaCurveEditorViewModel FormulaCurveEditor { get; set; } = null!;

    public IObservable<string> ObserveValidation()
    {
        var rules = _ruleProvider.GetRules();

        // The rules are loaded on every call, before any subscription exists, so the first formula
        // validation already has them.
        _propertyValidationService.InitializeRules(rules);

        var ob1 = _priceCurveValidationService.ObserveValidation(FormulaCurveEditor.PriceCurveEditor);
        var ob2 = ValidationObservable(FormulaCurveEditor.FormulaCurve);

        return Observable.Merge(ob1, ob2);
    }

    private IObservable<string> ValidationObservable(FormulaCurveViewModel formulaCurve)
        => Observable.Create<string>(obs =>
        {
            var subscription = ObserveCalculatedFormula(formulaCurve)
                .Subscribe(
                    property =>
                    {
                        // Errors are stored on FormulaCurveEditor.PriceCurveEditor.PriceCurve,
                        // looked up at each change, not on the formula view model.
                        ValidateAndUpdateErrors(FormulaCurveEditor.PriceCurveEditor.PriceCurve, property, out var validationException);

                        // OnError ends the merged stream, so no more property names are emitted
                        // after a validation failure.
                        if (validationException is null)
                            obs.OnNext(property.PropertyName);
                        else
                            obs.OnError(validationException);
                    });

            return () => subscription.Dispose();
        });

    private static IObservable<ValidationProperty> ObserveCalculatedFormula(
        FormulaCurveViewModel viewModel)
        => Observe(viewModel, () => viewModel.PriceFormula,
            nameof(viewModel.PriceFormula));

    /// <summary>
    /// The getter runs on each change notification, so the emitted value is the property's current
    /// value.
    /// </summary>
    private static IObservable<ValidationProperty> Observe<TProp>(FormulaCurveViewModel viewModel,
        Func<TProp> getter, string propertyName)
        => viewModel.ObservePropertyChanged(propertyName)
            .Select(_ => new ValidationProperty(propertyName, getter()));

    /// <summary>
    /// Catches any exception and reports it through exception so the subscriber can forward it with
    /// OnError. On success, exception is null.
    /// </summary>
    private void ValidateAndUpdateErrors(DialogViewModelBase formulaCurve, ValidationProperty validationProperty,
        out Exception? exception)
    {
        try
        {
            // A property that does not need validation gets an empty error list, which clears any
            // earlier errors for it.
            var errors = validationProperty.RequiresValidation
                ? _propertyValidationService.Validate(validationProperty.PropertyName, validationProperty.Value)
                : Array.Empty<string>();

            UpdateErrors(formulaCurve, validationProperty.PropertyName, errors);
            exception = null;
        }
        catch (Exception ex)
        {
            exception = ex;
        }
    }
    private static void UpdateErrors(DialogViewModelBase viewModel, string propertyName, IList<string>? errors)
    {
        // Existing errors for the property are always removed first, so a null or empty error list
        // leaves no entry behind.
        viewModel.Errors.Remove(propertyName);

        if (errors is null || errors.Count == 0)
            return;

        viewModel.Errors.Add(propertyName, errors);
    }
}
