/*
 * Builds the month-end toolbar view model from three child controllers and owns their lifetime.
 * The toolbar holds the same view model instances the children keep updating, so it reflects their
 * state without extra wiring. Disposing this controller disposes all three children, while the
 * finalizer path disposes none of them.
 */
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class EomRollToolBarViewModelController : IEomRollToolBarViewModelController
    {
        private readonly IAutoRollConfigViewModelController _eomAutoRollViewModelController;
        private readonly IRollPricesViewModelController _rollPricesViewModelController;
        private readonly IMonthEndResetViewModelController _monthEndResetViewModelController;

        private bool _disposed;

        public EomRollToolBarViewModelController(IAutoRollConfigViewModelController eomAutoRollViewModelController, IRollPricesViewModelController rollPricesViewModelController,
            IMonthEndResetViewModelController monthEndResetViewModelController)
        {
            _eomAutoRollViewModelController = eomAutoRollViewModelController;
            _rollPricesViewModelController = rollPricesViewModelController;
            _monthEndResetViewModelController = monthEndResetViewModelController;
            // Each child's view model is read once here. The toolbar keeps that reference, so the
            // toolbar and the child always work on one shared object.
            ViewModel = new()
            {
                AutoRollConfig = _eomAutoRollViewModelController.ViewModel,
                RollPrices = _rollPricesViewModelController.ViewModel,
                MonthEndReset = _monthEndResetViewModelController.ViewModel
            };
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~EomRollToolBarViewModelController()
        {
            Dispose(false);
        }

        public ViewModels.EomRollToolBarViewModel ViewModel { get; }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            Dispose(true);
        }
        /// <summary>
        /// The _disposed flag makes repeated Dispose calls harmless, so this controller disposes
        /// each child at most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _eomAutoRollViewModelController.Dispose();
                _rollPricesViewModelController.Dispose();
                _monthEndResetViewModelController.Dispose();
            }

            _disposed = true;
        }
    }
}
