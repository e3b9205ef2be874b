/*
 * Declares a builder that turns a list of integer ids and a list of stream providers into a list
 * of FxPriceRowViewModel rows.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder
{
    public interface IFxPriceGridBuilderService
    {
        List<FxPriceRowViewModel> GenerateFxPriceGrid(
            List<int> ids, 
            List<IFxStreamProvider> fxStreamProviders);
    }
}
