/*
 * Declares contracts only: an enum naming why a user's markets filter was updated, a clipboard
 * contract that takes price grids together with their tenors and headers, and a service contract
 * whose Update and Notify methods pair with observables for loading state, price curves and
 * binding clear or restore signals.
 */
namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    public enum UserMarketsFilterUpdateReason
    {
        /// <summary>
        /// NotSet is the first member, so it is the enum's default value.
        /// </summary>
        NotSet,
        MarketsLoaded,
        ManualSelection,
        ManualSelectionRemovedCurvesOnly,
        PublicationSettings,
        SelectedCurveDefinitionRemoved
    }
}

namespace Jalrenor.Gui.Markets.Common.Services.ScratchPad
{
    using System;
    using Jalrenor.DataContracts;
    using Jalrenor.DataContracts.DerivedCurves;
    using System.Collections.Generic;
    using System.Reactive;
    using Jalrenor.Gui.Markets.Common.ViewModels.Price;

    public interface IScratchPadClipboard
    {
        void CopyToClipboard(IList<List<TenorPriceCell>> priceCurves, IList<ITenor> tenors,
            IList<string> headers);

        IList<List<TenorPriceCell>> GetClipboardPrices();
        IList<ITenor> GetClipboardTenors();
        IList<string> GetClipboardHeaders();
        IObservable<bool> HasPrices { get; }
    }

    public interface IScratchPadPriceCurvesService
    {
        void UpdateIsLoading(bool isLoading);
        void UpdatePriceCurves(Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurves);
        void NotifyClearBindings();
        void NotifyRestoreBindings();

        IObservable<bool> IsLoading { get; }
        IObservable<Dictionary<LinkedCurve, List<TenorPriceCell>>> PriceCurves { get; }
        /// <summary>
        /// Unit carries no data, so each emission is only a signal.
        /// </summary>
        IObservable<Unit> ClearBindings { get; }
        IObservable<Unit> RestoreBindings { get; }
    }
}
