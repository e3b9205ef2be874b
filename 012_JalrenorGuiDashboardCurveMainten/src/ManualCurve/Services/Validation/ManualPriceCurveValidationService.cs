/*
 * Validates a manual curve editor while the user edits it and streams the names of properties
 * whose errors were refreshed. ObserveValidation first loads the rule set for the selected
 * definition status into the shared property validation service, then returns a cold observable.
 * Only on subscription does it merge change streams for the plain curve fields and for each
 * optional override guarded by its apply flag. Each emitted ValidationProperty is validated, the
 * curve view model's Errors entry for that property is replaced, and the property name is passed
 * on; an exception thrown during validation ends the stream through OnError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation
{
    internal class ManualPriceCurveValidationService : IManualPriceCurveValidationService
    {
        private readonly IManualPriceCurveValidationRuleProvider _ruleProvider;
        private readonly IPropertyValidationService _propertyValidationService;

        public ManualPriceCurveValidationService(IManualPriceCurveValidationRuleProvider ruleProvider, IPropertyValidationService propertyValidationService)
        {
            _ruleProvider = ruleProvider;
            _propertyValidationService = propertyValidationService;
        }

        public IObservable<string> ObserveValidation(ManualCurveEditorViewModel viewModel)
        {
            // With no selected status the provider is asked for rules with a null id, so the
            // editor still gets whatever rule set the provider returns for no status.
            Dictionary<string, IList<IValidationRule>> rules = viewModel.SelectedCurveDefinitionStatus != null
                ? _ruleProvider.GetRules(viewModel.SelectedCurveDefinitionStatus.Id)
                : _ruleProvider.GetRules(default(int?));

            // Rules go into the service instance that every emission later validates against, so
            // they must be in place before the observable is subscribed and the first value
            // arrives.
            _propertyValidationService.InitializeRules(rules);

            return ValidationObservable(viewModel);
        }

        private IObservable<string> ValidationObservable(ManualCurveEditorViewModel viewModel)
        {
            // Each subscriber gets its own merged subscription over the same view model. Disposing
            // the handle returned to it disposes that merged subscription and stops further
            // validation.
            return Observable.Create<string>(obs =>
            {
                // Plain fields are observed directly, while optional overrides go through
                // ObserveApplyProperty and depend on their apply flag.
                IDisposable disposable = ObserveName(viewModel.ManualPriceCurve)
                    .Merge(ObserveDescription(viewModel.ManualPriceCurve))
                    .Merge(ObserveCurveRegion(viewModel.ManualPriceCurve))
                    .Merge(ObserveDsxLotSize(viewModel.ManualPriceCurve))
                    .Merge(ObserveDsxUnitOfMeasure(viewModel.ManualPriceCurve))
                    .Merge(ObserveApplyMaxPeriodCount(viewModel))
                    .Merge(ObserveApplyOverridesUnitOfMeasure(viewModel))
                    .Merge(ObserveApplyOverridesLotSize(viewModel))
                    .Merge(ObserveApplyOverridesCurrency(viewModel))
                    .Merge(ObserveApplyOverridesCurrencyDenominationFactor(viewModel))
                    .Merge(ObserveApplyOverridesDensityUnitOfVolume(viewModel))
                    .Merge(ObserveApplyOverridesDensityFactor(viewModel))
                    .Subscribe(validationProperty =>
                    {
                        // Errors are updated before the name is emitted, so a subscriber reacting
                        // to the name reads the new errors.
                        ValidateAndUpdateErrors(viewModel.ManualPriceCurve, validationProperty, out Exception exception);
                        if (exception == null)
                        {
                            obs.OnNext(validationProperty.PropertyName);
                        }
                        else
                        {
                            // After OnError the observer receives nothing more, so one failing
                            // rule ends validation for that subscription.
                            obs.OnError(exception);
                        }
                    });

                return () => { disposable.Dispose(); };
            });
        }

        private static IObservable<ValidationProperty> ObserveApplyMaxPeriodCount(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyMaxPeriodCount),
                () => viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount,
                nameof(ManualPriceCurveViewModel.MaxPeriodCount),
                () => viewModel.ManualPriceCurve.MaxPeriodCount);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesUnitOfMeasure(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure,
                nameof(ManualPriceCurveViewModel.OverrideUnitOfMeasure),
                () => viewModel.ManualPriceCurve.OverrideUnitOfMeasure);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesLotSize(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideLotSize),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize,
                nameof(ManualPriceCurveViewModel.OverrideLotSize),
                () => viewModel.ManualPriceCurve.OverrideLotSize);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesCurrency(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideCurrency),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency,
                nameof(ManualPriceCurveViewModel.OverrideCurrencyCode),
                () => viewModel.ManualPriceCurve.OverrideCurrencyCode);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesCurrencyDenominationFactor(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor,
                nameof(ManualPriceCurveViewModel.OverrideCurrencyDenominationFactor),
                () => viewModel.ManualPriceCurve.OverrideCurrencyDenominationFactor);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesDensityUnitOfVolume(ManualCurveEditorViewModel viewModel)
        {
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideDensity),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity,
                nameof(ManualPriceCurveViewModel.OverrideDensityUnitOfVolume),
                () => viewModel.ManualPriceCurve.OverrideDensityUnitOfVolume);
        }

        private static IObservable<ValidationProperty> ObserveApplyOverridesDensityFactor(ManualCurveEditorViewModel viewModel)
        {
            // The density factor shares the ApplyOverrideDensity flag with the unit-of-volume
            // stream, so toggling that one flag revalidates both overrides.
            return ObserveApplyProperty(viewModel, nameof(ManualCurveOptionalFlags.ApplyOverrideDensity),
                () => viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity,
                nameof(ManualPriceCurveViewModel.OverrideDensityFactor),
                () => viewModel.ManualPriceCurve.OverrideDensityFactor);
        }

        /// <summary>
        /// Each change of the apply flag selects an inner stream, and Switch drops the previous
        /// one, so an override is tracked only while its flag is on. For example, when the flag
        /// turns off, one name-only item is emitted and later edits to the override are ignored.
        /// When the flag turns on again, the current value is validated at once through
        /// ObserveStartWith.
        /// </summary>
        private static IObservable<ValidationProperty> ObserveApplyProperty<TProp>(ManualCurveEditorViewModel viewModel,
                string applyPropertyName, Func<bool> applyGetter, string propertyName, Func<TProp> getter)
        {
            return viewModel.ManualCurveOptionalFlags.ObservePropertyChanged(applyPropertyName)
                .Select(_ =>
                {
                    if (!applyGetter())
                    {
                        // This item carries only the property name. When its RequiresValidation is
                        // false, ValidateAndUpdateErrors stores an empty list, which removes the
                        // property's error entry.
                        return Observable.Return(new ValidationProperty(propertyName));
                    }
                    return ObserveStartWith(viewModel.ManualPriceCurve, getter, propertyName);
                })
                .Switch();
        }

        private static IObservable<ValidationProperty> ObserveName(ManualPriceCurveViewModel viewModel)
        {
            return Observe(viewModel, () => viewModel.Name, nameof(ManualPriceCurveViewModel.Name));
        }

        private static IObservable<ValidationProperty> ObserveDescription(ManualPriceCurveViewModel viewModel)
        {
            return Observe(viewModel, () => viewModel.Description, nameof(ManualPriceCurveViewModel.Description));
        }

        private static IObservable<ValidationProperty> ObserveCurveRegion(ManualPriceCurveViewModel viewModel)
        {
            return Observe(viewModel, () => viewModel.CurveRegion, nameof(ManualPriceCurveViewModel.CurveRegion));
        }

        private static IObservable<ValidationProperty> ObserveDsxLotSize(ManualPriceCurveViewModel viewModel)
        {
            return Observe(viewModel, () => viewModel.DsxLotSize, nameof(ManualPriceCurveViewModel.DsxLotSize));
        }

        private static IObservable<ValidationProperty> ObserveDsxUnitOfMeasure(ManualPriceCurveViewModel viewModel)
        {
            return Observe(viewModel, () => viewModel.DsxUnitOfMeasure, nameof(ManualPriceCurveViewModel.DsxUnitOfMeasure));
        }

        /// <summary>
        /// Emits only when the property changes, so a field's value is not checked at subscription
        /// time. The getter runs when the change arrives and therefore reads the latest value.
        /// </summary>
        private static IObservable<ValidationProperty> Observe<TProp>(ManualPriceCurveViewModel viewModel, Func<TProp> getter, string propertyName)
        {
            return viewModel.ObservePropertyChanged(propertyName)
                .Select(_ => new ValidationProperty(propertyName, getter()));
        }

        private static IObservable<ValidationProperty> ObserveStartWith<TProp>(ManualPriceCurveViewModel viewModel, Func<TProp> getter, string propertyName)
        {
            // StartWith(viewModel) adds one item at subscription, so the current value is
            // validated as soon as the flag is switched on. Select ignores the item itself and
            // reads the getter.
            return viewModel.ObservePropertyChanged(propertyName)
                .StartWith(viewModel)
                .Select(_ => new ValidationProperty(propertyName, getter()));
        }

        /// <summary>
        /// The failure is returned through the out parameter instead of being thrown, so the caller
        /// can send it to the observer's OnError instead of throwing from the Subscribe callback.
        /// </summary>
        private void ValidateAndUpdateErrors(ManualPriceCurveViewModel viewModel, ValidationProperty validationProperty, out Exception exception)
        {
            try
            {
                IList<string> errors = !validationProperty.RequiresValidation
                    ? Array.Empty<string>()
                    : _propertyValidationService.Validate(validationProperty.PropertyName, validationProperty.Value);
                UpdateErrors(viewModel, validationProperty.PropertyName, errors);
                exception = null;
            }
            catch (Exception e)
            {
                exception = e;
            }
        }

        /// <summary>
        /// Remove runs before Add, so stale errors never remain and Add never meets an existing
        /// key. A null or empty list leaves the property with no entry.
        /// </summary>
        private static void UpdateErrors(DialogViewModelBase viewModel, string propertyName, IList<string> errors)
        {
            viewModel.Errors.Remove(propertyName);
            if (errors == null || errors.Count == 0)
            {
                return;
            }
            viewModel.Errors.Add(propertyName, errors);
        }
    }
}
