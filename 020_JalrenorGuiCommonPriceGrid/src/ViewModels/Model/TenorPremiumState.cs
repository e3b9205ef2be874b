using System.Reactive;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels.Model;

/// <summary>
/// The non-bindable part of a tenor premium cell: whether margins apply to its row, the server
/// premium set it belongs to, and the user's edits of its margins (a spin, or typed text per side).
/// </summary>
public class TenorPremiumState
{
    private readonly Subject<Unit> _marginSpinUpdate = new();
    private readonly Subject<Unit> _bidMarginTextUpdate = new();
    private readonly Subject<Unit> _askMarginTextUpdate = new();

    public bool CanApplyMargins { get; set; }

    public int? PublisherTenorPremiumId { get; set; }

    public IObservable<Unit> MarginSpinUpdate => _marginSpinUpdate;

    public IObservable<Unit> BidMarginTextUpdate => _bidMarginTextUpdate;

    public IObservable<Unit> AskMarginTextUpdate => _askMarginTextUpdate;

    public void RaiseMarginSpinUpdate() => _marginSpinUpdate.OnNext(Unit.Default);

    public void RaiseBidMarginTextUpdate() => _bidMarginTextUpdate.OnNext(Unit.Default);

    public void RaiseAskMarginTextUpdate() => _askMarginTextUpdate.OnNext(Unit.Default);
}
