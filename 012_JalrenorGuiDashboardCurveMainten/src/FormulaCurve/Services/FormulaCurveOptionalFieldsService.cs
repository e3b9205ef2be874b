/*
 * Connects the formula curve editor to the shared optional-field check by passing the editor's
 * manual curve optional flags and price curve to the common price curve service, then returns that
 * service's subscription to the caller.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services
{
    internal class FormulaCurveOptionalFieldsService : IFormulaCurveOptionalFieldsService
    {
        private readonly IPriceCurveOptionalFieldsService _priceCurveOptionalFieldsService;

        public PriceCurveEditorViewModel PriceCurveEditor { get; set; }

        public FormulaCurveOptionalFieldsService(IPriceCurveOptionalFieldsService priceCurveOptionalFieldsService)
        {
            _priceCurveOptionalFieldsService = priceCurveOptionalFieldsService;
        }

        /// <summary>
        /// PriceCurveEditor is read here, so it must be assigned before this call; the returned
        /// handle comes straight from the common service.
        /// </summary>
        public IDisposable SubscribeOptionalFieldChecks()
        {
            return _priceCurveOptionalFieldsService.SubscribeOptionalFieldChecks(
                PriceCurveEditor.ManualCurveOptionalFlags,
                PriceCurveEditor.PriceCurve
            );
        }
    }
}
