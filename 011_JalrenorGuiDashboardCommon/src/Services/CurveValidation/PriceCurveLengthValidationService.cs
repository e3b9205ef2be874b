/*
 * Revalidates manual curve lengths whenever the curve control service publishes new definitions,
 * and republishes the resulting error list. The subject starts with an empty list, so subscribers
 * see no errors until the first non-null set of definitions arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;

public sealed class PriceCurveLengthValidationService : IPriceCurveLengthValidationService
{
    private readonly IDisposable _disposable;

    private readonly BehaviorSubject<List<string>> _curveLengthErrors = new(new List<string>());
    private readonly ICurveValidationRulesService _validationRules;
    private bool _disposed;

    public PriceCurveLengthValidationService(ICurveControlService curveControlService,
        ICurveValidationRulesService validationRules)
    {
        _validationRules = validationRules;
        // Null emissions are dropped, leaving the last published errors in place.
        _disposable = curveControlService.ManualCurveDefinitions
            .Where(mcd => mcd != null)
            .Subscribe(Validate);
    }

    [ExcludeFromCodeCoverage]
    ~PriceCurveLengthValidationService()
    {
        Dispose(false);
    }

    public IObservable<List<string>> CurveLengthErrors => _curveLengthErrors;

    private void Validate(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
    {
        // Only definitions whose roll action is not set to flat price curve are checked, via the
        // rules service.
        List<string> validationResult = _validationRules.ValidateManualCurves(manualCurveDefinitions);
        _curveLengthErrors.OnNext(validationResult);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // The finalizer passes false, so only the flag changes.
        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}
