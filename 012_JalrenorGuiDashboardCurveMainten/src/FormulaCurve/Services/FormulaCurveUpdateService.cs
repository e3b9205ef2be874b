/*
 * Sends create and update requests for a formula curve. Each request passes the editor's price
 * curve, the Formula curve type, the formula text and the optional flags to the shared price curve
 * update service, and returns that service's completion stream. ViewModel must be set before
 * either call, and the scheduler is passed through unchanged.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    public class FormulaCurveUpdateService : IFormulaCurveUpdateService
    {
        private readonly IPriceCurveUpdateService _priceCurveUpdateService;

        public FormulaCurveEditorViewModel ViewModel { get; set; }

        public FormulaCurveUpdateService(IPriceCurveUpdateService priceCurveUpdateService)
        {
            _priceCurveUpdateService = priceCurveUpdateService;
        }

        public IObservable<AdminApiActionCompleted> CreatePriceCurveDefinition(IScheduler scheduler)
        {
            return _priceCurveUpdateService.CreatePriceCurveDefinition(
                ViewModel.PriceCurveEditor.PriceCurve,
                AdminCurveType.Formula,
                ViewModel.FormulaCurve.PriceFormula,
                ViewModel.PriceCurveEditor.ManualCurveOptionalFlags,
                scheduler
            );
        }

        /// <summary>
        /// Unlike create, update also sends the Id of the selected definition status, so
        /// SelectedCurveDefinitionStatus must be non-null when this is called.
        /// </summary>
        public IObservable<AdminApiActionCompleted> UpdatePriceCurveDefinition(IScheduler scheduler)
        {
            return _priceCurveUpdateService.UpdatePriceCurveDefinition(
                ViewModel.PriceCurveEditor.PriceCurve,
                AdminCurveType.Formula,
                ViewModel.FormulaCurve.PriceFormula,
                ViewModel.PriceCurveEditor.ManualCurveOptionalFlags,
                ViewModel.PriceCurveEditor.SelectedCurveDefinitionStatus.Id,
                scheduler
            );
        }
    }
}
