/*
 * Each method turns an observable of status item lists into an observable of single status items.
 * The active and existing-draft lookups key on a curve id, and the new-curve lookup keys on a
 * curve name.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IDraftCurveItemMatchingService
{
    IObservable<PriceCurveDefinitionStatusItem> ActiveCurveMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, int curveId);
    IObservable<PriceCurveDefinitionStatusItem> ExistingDraftMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, int curveId);
    IObservable<PriceCurveDefinitionStatusItem> NewCurveMatchingDraftItem(IObservable<IList<PriceCurveDefinitionStatusItem>> items, string curveName);
}
