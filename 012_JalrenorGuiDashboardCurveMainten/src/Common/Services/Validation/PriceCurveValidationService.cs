/*
 * Validates the fields of a price curve view model as they change and reports each validated
 * property name through an observable. ObserveValidation loads the rule set for the selected curve
 * definition status, or the default set, into the shared property validation service, then returns
 * ValidationObservable, which merges one change stream per field. Plain fields are validated on
 * each change, while override fields are tied to an apply flag on ManualCurveOptionalFlags and
 * validated only while it is on. Each item's errors are written into the view model's Errors, and
 * the name or an exception goes to the subscriber.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

/// <inheritdoc />
public class PriceCurveValidationService : IPriceCurveValidationService
{
	private readonly IPriceCurveValidationRuleProvider _ruleProvider;
	/// <summary>
	/// Holds the active rule set; ObserveValidation replaces it, so every observable built on this
	/// service validates against the rules loaded last.
	/// </summary>
	private readonly IPropertyValidationService _propertyValidationService;

	/// <summary>
	/// Initializes a new instance of the <see cref="PriceCurveValidationService" /> class.
	/// </summary>
	/// <param name="ruleProvider">An instance of <see cref="IPriceCurveValidationRuleProvider"/>.</param>
	/// <param name="propertyValidationService">An instance of <see cref="IPropertyValidationService"/>.</param>
	public PriceCurveValidationService(IPriceCurveValidationRuleProvider ruleProvider, IPropertyValidationService propertyValidationService)
	{
		_ruleProvider = ruleProvider;
		_propertyValidationService = propertyValidationService;
	}

	/// <inheritdoc />
	public IObservable<string> ObserveValidation(
		PriceCurveEditorViewModel priceCurveEditor)
	{
		Dictionary<string, IList<IValidationRule>> rules;

		// A non-null selected status picks rules by its Id; with none selected, the provider's
		// parameterless rule set is used.
		if (priceCurveEditor.SelectedCurveDefinitionStatus is { } selected)
		{
			rules = _ruleProvider.GetRules(selected.Id);
		}
		else
		{
			rules = _ruleProvider.GetRules();
		}

		// Must run before the returned observable is subscribed, because Validate reads these
		// rules and throws for a property that has none.
		_propertyValidationService.InitializeRules(rules);

		return ValidationObservable(priceCurveEditor, priceCurveEditor.PriceCurve);
	}

	/// <inheritdoc />
	public IObservable<string> ValidationObservable(
		PriceCurveEditorViewModel priceCurveEditor,
		PriceCurveViewModel priceCurve)
	{
		// Nothing is subscribed until a caller subscribes; disposing the caller's subscription
		// disposes the merged inner subscription.
		return Observable.Create<string>(
			obs =>
			{
				var disposable =
					ObserveName(priceCurve)
						.Merge(ObserveDescription(priceCurve))
						.Merge(ObserveCurveRegion(priceCurve))
						.Merge(ObserveDsxLotSize(priceCurve))
						.Merge(ObserveDsxUnitOfMeasure(priceCurve))
						.Merge(ObserveApplyMaxPeriodCount(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesUnitOfMeasure(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesLotSize(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesCurrency(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesCurrencyDenominationFactor(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesDensityUnitOfVolume(priceCurveEditor, priceCurve))
						.Merge(ObserveApplyOverridesDensityFactor(priceCurveEditor, priceCurve))
						.Subscribe(
							validationProperty =>
							{
								// Validation runs inside the subscription, so Errors is updated
								// before the property name is pushed.
								ValidateAndUpdateErrors(priceCurve, validationProperty, out var exception);

								if (exception is null)
								{
									obs.OnNext(validationProperty.PropertyName);
								}
								else
								{
									// An exception, such as the one Validate throws for a property
									// without rules, is forwarded as OnError, which under Rx rules
									// ends the sequence for the subscriber.
									obs.OnError(exception);
								}
							});

				return () => disposable.Dispose();
			});
	}

	private static IObservable<ValidationProperty> ObserveApplyMaxPeriodCount(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount),
			() => viewModel.ManualCurveOptionalFlags.ApplyMaxPeriodCount,
			nameof(priceCurve.MaxPeriodCount),
			() => priceCurve.MaxPeriodCount);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesUnitOfMeasure(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideUnitOfMeasure,
			nameof(priceCurve.OverrideUnitOfMeasure),
			() => priceCurve.OverrideUnitOfMeasure);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesLotSize(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideLotSize,
			nameof(priceCurve.OverrideLotSize),
			() => priceCurve.OverrideLotSize);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesCurrency(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrency,
			nameof(priceCurve.OverrideCurrencyCode),
			() => priceCurve.OverrideCurrencyCode);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesCurrencyDenominationFactor(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideCurrencyDenominationFactor,
			nameof(priceCurve.OverrideCurrencyDenominationFactor),
			() => priceCurve.OverrideCurrencyDenominationFactor);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesDensityUnitOfVolume(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		// Unit of volume and density factor share the ApplyOverrideDensity flag, so toggling it
		// switches validation of both properties together.
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity,
			nameof(priceCurve.OverrideDensityUnitOfVolume),
			() => priceCurve.OverrideDensityUnitOfVolume);
	}

	private static IObservable<ValidationProperty> ObserveApplyOverridesDensityFactor(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve)
	{
		return ObserveApplyProperty(
			viewModel,
			priceCurve,
			nameof(viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity),
			() => viewModel.ManualCurveOptionalFlags.ApplyOverrideDensity,
			nameof(priceCurve.OverrideDensityFactor),
			() => priceCurve.OverrideDensityFactor);
	}

	/// <summary>
	/// Generic helper behind every Apply observer: it listens to the flag property on
	/// ManualCurveOptionalFlags, not to the value property.
	/// </summary>
	private static IObservable<ValidationProperty> ObserveApplyProperty<TProp>(
		PriceCurveEditorViewModel viewModel,
		PriceCurveViewModel priceCurve,
		string applyPropertyName,
		Func<bool> applyGetter,
		string propertyName,
		Func<TProp> getter)
	{
		// Each flag change maps to a new inner stream. With the flag on, the value is emitted at
		// once and again on each change; with it off, a single ValidationProperty carrying only
		// the name is emitted. Switch drops the previous inner stream, so after the flag is turned
		// off, later value changes are no longer validated.
		return viewModel.ManualCurveOptionalFlags
			.ObservePropertyChanged(applyPropertyName)
			.Select(_ =>
				applyGetter()
					? ObserveStartWith(priceCurve, getter, propertyName)
					: Observable.Return(new ValidationProperty(propertyName)))
			.Switch();
	}

	private static IObservable<ValidationProperty> ObserveName(PriceCurveViewModel viewModel)
		=> Observe(viewModel, () => viewModel.Name, nameof(viewModel.Name));

	private static IObservable<ValidationProperty> ObserveDescription(PriceCurveViewModel viewModel)
		=> Observe(viewModel, () => viewModel.Description, nameof(viewModel.Description));

	private static IObservable<ValidationProperty> ObserveCurveRegion(PriceCurveViewModel viewModel)
		=> Observe(viewModel, () => viewModel.CurveRegion, nameof(viewModel.CurveRegion));

	private static IObservable<ValidationProperty> ObserveDsxLotSize(PriceCurveViewModel viewModel)
		=> Observe(viewModel, () => viewModel.DsxLotSize, nameof(viewModel.DsxLotSize));

	private static IObservable<ValidationProperty> ObserveDsxUnitOfMeasure(PriceCurveViewModel viewModel)
		=> Observe(viewModel, () => viewModel.DsxUnitOfMeasure, nameof(viewModel.DsxUnitOfMeasure));

	/// <summary>
	/// No seed value is added, so these fields emit only when ObservePropertyChanged reports a
	/// change.
	/// </summary>
	private static IObservable<ValidationProperty> Observe<TProp>(
		PriceCurveViewModel viewModel,
		Func<TProp> getter,
		string propertyName)
		=> viewModel.ObservePropertyChanged(propertyName)
			.Select(_ => new ValidationProperty(propertyName, getter()));

	/// <summary>
	/// StartWith pushes the view model as a seed so the Select reads the current value immediately,
	/// letting a freshly enabled override be validated without waiting for an edit.
	/// </summary>
	private static IObservable<ValidationProperty> ObserveStartWith<TProp>(
		PriceCurveViewModel viewModel,
		Func<TProp> getter,
		string propertyName)
		=> viewModel.ObservePropertyChanged(propertyName)
			.StartWith(viewModel)
			.Select(_ => new ValidationProperty(propertyName, getter()));

	/// <summary>
	/// Reports failure through the out parameter instead of throwing, so the subscription lambda
	/// can route it to OnError.
	/// </summary>
	private void ValidateAndUpdateErrors(
		PriceCurveViewModel priceCurve,
		ValidationProperty validationProperty,
		out Exception? exception)
	{
		try
		{
			// When RequiresValidation is false, no rules run and the empty list clears the
			// property's errors.
			var validation = validationProperty.RequiresValidation
				? _propertyValidationService.Validate(validationProperty.PropertyName, validationProperty.Value)
				: [];

			UpdateErrors(priceCurve, validationProperty.PropertyName, validation);

			exception = null;
		}
		catch (Exception ex)
		{
			exception = ex;
		}
	}

	private static void UpdateErrors(DialogViewModelBase viewModel, string propertyName,
		IList<string> errors)
	{
		// Existing errors for the name are removed first, so Errors holds an entry only for
		// properties that currently fail; a null or empty list leaves none.
		viewModel.Errors.Remove(propertyName);

		if (errors is null || errors.Count == 0)
		{
			return;
		}

		viewModel.Errors.Add(propertyName, errors);
	}
}
