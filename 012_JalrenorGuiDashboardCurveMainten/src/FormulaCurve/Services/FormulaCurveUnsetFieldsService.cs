/*
 * Signals with Unit each time a field that started unset on the formula curve editor first
 * receives a value. It merges the common price curve observation with its own watch on the formula
 * view model, and both are given the same PriceCurveEditor.UnsetFields list. That list is shared
 * state, and this class's watch removes names from it as they change. Both editor properties must
 * be set before ObserveUnsetFields is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    internal class FormulaCurveUnsetFieldsService : IFormulaCurveUnsetFieldsService
    {
        private readonly IPriceCurveUnsetFieldsService _priceCurveUnsetFieldsService;

        public PriceCurveEditorViewModel PriceCurveEditor { get; set; }
        public FormulaCurveEditorViewModel FormulaCurveEditor { get; set; }

        public FormulaCurveUnsetFieldsService(IPriceCurveUnsetFieldsService priceCurveUnsetFieldsService)
        {
            _priceCurveUnsetFieldsService = priceCurveUnsetFieldsService;
        }

        public IObservable<Unit> ObserveUnsetFields()
        {
            var priceCurveChanges = _priceCurveUnsetFieldsService.ObserveUnsetFields(
                PriceCurveEditor.PriceCurve, PriceCurveEditor.UnsetFields);
            
            var formulaCurveChanges = ObserveUnsetFields(
                FormulaCurveEditor.FormulaCurve, PriceCurveEditor.UnsetFields);

            return Observable.Merge(priceCurveChanges, formulaCurveChanges);
        }

        public IObservable<Unit> ObserveUnsetFields(FormulaCurveViewModel formulaCurve, IList<string> unsetFields)
        {
            // Select is lazy, so the per-name watchers are created when Merge subscribes, using
            // the list contents at that moment.
            var changes = unsetFields.Select(prop => ObserveProperty(formulaCurve, prop));

            return Observable.Create<Unit>(obs =>
            {
                var disposable = Observable.Merge(changes)
                    .Subscribe(property =>
                    {
                        // Each name is removed on its first change; for example, with three names,
                        // the third distinct change empties the list and the stream completes
                        // right after that signal.
                        unsetFields.Remove(property);
                        obs.OnNext(Unit.Default);
                        if (unsetFields.Count == 0)
                        {
                            obs.OnCompleted();
                        }
                    });

                // Disposing the result unsubscribes from every property watcher.
                return () =>
                {
                    disposable.Dispose();
                };
            });
        }

        /// <summary>
        /// Take(1) makes each property report only its first change, then finish.
        /// </summary>
        private static IObservable<string> ObserveProperty(FormulaCurveViewModel viewModel, string propertyName)
        {
            return viewModel.ObservePropertyChanged(propertyName)
                .Select(_ => propertyName)
                .Take(1);
        }
    }
}
