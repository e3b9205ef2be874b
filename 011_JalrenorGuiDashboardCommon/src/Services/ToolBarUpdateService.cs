/*
 * Acts as a shared hub for toolbar visibility. For each toolbar, a Show method pushes a flag into
 * a BehaviorSubject and a matching On property exposes that subject to subscribers; one integer
 * subject also carries the current markets page number. Because every subject is a BehaviorSubject
 * seeded with false or 0, a subscriber gets the latest value as soon as it subscribes, so a
 * toolbar that subscribes after its Show call still learns its state. Publishers and subscribers
 * never reference each other and share only this instance. Dispose releases all subjects, after
 * which the Show calls do nothing.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
  public sealed class ToolBarUpdateService : IToolBarUpdateService
  {
    /// <summary>
    /// The finalizer passes false, which only marks the instance disposed and leaves the managed
    /// subjects to the garbage collector.
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ToolBarUpdateService()
    {
      Dispose(false);
    }

    /// <summary>
    /// Example: ShowMarketsToolBar(true) followed later by a subscription to OnShowMarketsToolBar
    /// delivers true at once, then each later value. As in every Show method here, the
    /// null-conditional turns calls after Dispose into no-ops.
    /// </summary>
    public void ShowMarketsToolBar(bool value)
    {
      _showMarketsToolBar?.OnNext(value);
    }

    /// <summary>
    /// Returns the subject itself typed as IObservable, as do the other On properties except
    /// OnShowDailyPricingToolBar; after Dispose it returns null.
    /// </summary>
    public IObservable<bool> OnShowMarketsToolBar => _showMarketsToolBar;

    /// <summary>
    /// Any int is forwarded unchecked; subscribers see 0 until a page number is set.
    /// </summary>
    public void SetCurrentMarketsPageNumber(int value)
    {
      _currentMarketsPageNumber?.OnNext(value);
    }

    public IObservable<int> OnSetCurrentMarketsPageNumber => _currentMarketsPageNumber;

    /// <summary>
    /// Publishes on _showPublicationControlsToolBar; the method, property and field names differ
    /// slightly.
    /// </summary>
    public void ShowPublicationControlToolBar(bool value)
    {
      _showPublicationControlsToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowPublicationControlToolBar => _showPublicationControlsToolBar;

    public void ShowPremiumsEditorToolBar(bool value)
    {
      _showPremiumsEditorToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowPremiumsEditorToolBar => _showPremiumsEditorToolBar;

    public void ShowUserAdminToolBar(bool value)
    {
      _showUserAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowUserAdminToolBar => _showUserAdminToolBar;

    public void ShowCalendarAdminToolBar(bool value)
    {
      _showCalendarAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowCalendarAdminToolBar => _showCalendarAdminToolBar;

    public void ShowFxPremiumsToolBar(bool value)
    {
      _showFxPremiumsToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowFxPremiumsToolBar => _showFxPremiumsToolBar;

    public void ShowCurveApprovalsToolBar(bool value)
    {
      _showCurveApprovalsToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowCurveApprovalsToolBar => _showCurveApprovalsToolBar;

    /// <summary>
    /// Backed by _showManualCurveEditorTooBar; the Formula, Fx and Product editor fields use the
    /// same TooBar naming, and ShowProductEditorToolBar writes to _showProductCurveEditorTooBar.
    /// </summary>
    public void ShowManualCurveEditorToolBar(bool value)
    {
      _showManualCurveEditorTooBar?.OnNext(value);
    }

    public IObservable<bool> OnShowManualCurveEditorToolBar => _showManualCurveEditorTooBar;

    public void ShowFormulaCurveEditorToolBar(bool value)
    {
      _showFormulaCurveEditorTooBar?.OnNext(value);
    }

    public IObservable<bool> OnShowFormulaCurveEditorToolBar => _showFormulaCurveEditorTooBar;

    public void ShowFxCurveEditorToolBar(bool value)
    {
      _showFxCurveEditorTooBar?.OnNext(value);
    }

    public IObservable<bool> OnShowFxCurveEditorToolBar => _showFxCurveEditorTooBar;

    public void ShowProductEditorToolBar(bool value)
    {
      _showProductCurveEditorTooBar?.OnNext(value);
    }

    public IObservable<bool> OnShowProductEditorToolBar => _showProductCurveEditorTooBar;

    public void ShowPartitionCurveEditorToolBar(bool value)
    {
      _showPartitionCurveEditorToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowPartitionCurveEditorToolBar => _showPartitionCurveEditorToolBar;

    /// <summary>
    /// The method says Builder, but the backing field is _showFlatPriceCurveEditorToolBar.
    /// </summary>
    public void ShowFlatPriceCurveBuilderToolBar(bool value)
    {
      _showFlatPriceCurveEditorToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowFlatPriceCurveBuilderToolBar => _showFlatPriceCurveEditorToolBar;

    public void ShowPartitionShiftToolBar(bool value)
    {
      _showPartitionShiftToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowPartitionShiftToolBar => _showPartitionShiftToolBar;

    /// <summary>
    /// Each ChatScraper admin toolbar has its own subject, so showing one does not hide the others;
    /// any one-at-a-time behavior has to come from callers.
    /// </summary>
    public void ShowChatScraperBrokerAdminToolBar(bool value)
    {
      _showChatScraperBrokerAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatScraperBrokerAdminToolBar => _showChatScraperBrokerAdminToolBar;

    public void ShowChatScraperProductAdminToolBar(bool value)
    {
      _showChatScraperProductAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatScraperProductAdminToolBar => _showChatScraperProductAdminToolBar;

    public void ShowChatScraperShortcutsAdminToolBar(bool value)
    {
      _showChatScraperShortcutsAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatScraperShortcutsAdminToolBar => _showChatScraperShortcutsAdminToolBar;

    public void ShowChatScraperMarketAdminToolBar(bool value)
    {
      _showChatScraperMarketAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatScraperMarketAdminToolBar => _showChatScraperMarketAdminToolBar;

    public void ShowChatPriceSummaryToolBar(bool value)
    {
      _showChatPriceSummaryToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatPriceSummaryToolBar => _showChatPriceSummaryToolBar;

    public void ShowDailyPricingToolBar(bool value)
    {
      _showDailyPricingToolBar?.OnNext(value);
    }

    /// <summary>
    /// Unlike the other On properties, this one wraps the subject with AsObservable, so subscribers
    /// cannot cast it back to the subject and push values.
    /// </summary>
    public IObservable<bool> OnShowDailyPricingToolBar => _showDailyPricingToolBar.AsObservable();

    public void ShowChatScraperMessageAdminToolBar(bool value)
    {
      _showChatScraperMessageAdminToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowChatScraperMessageAdminToolBar => _showChatScraperMessageAdminToolBar;

    public void ShowMonthEndRollToolBar(bool value)
    {
      _showMonthEndRollToolBar?.OnNext(value);
    }

    public IObservable<bool> OnShowMonthEndRollToolBar => _showMonthEndRollToolBar;

    /// <summary>
    /// Suppressing finalization means the finalizer's Dispose(false) will not run later for this
    /// instance.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      // Repeat calls return here, so the subjects are disposed at most once.
      if (_disposed)
        return;

      if (disposing)
      {
        // Disposing a BehaviorSubject detaches its observers, and a later OnNext on it would
        // throw; that is why the fields are nulled below and every Show call uses a
        // null-conditional.
        _showMarketsToolBar.Dispose();
        _currentMarketsPageNumber.Dispose();
        _showPublicationControlsToolBar.Dispose();
        _showPremiumsEditorToolBar.Dispose();
        _showUserAdminToolBar.Dispose();
        _showCalendarAdminToolBar.Dispose();
        _showFxPremiumsToolBar.Dispose();
        _showCurveApprovalsToolBar.Dispose();
        _showManualCurveEditorTooBar.Dispose();
        _showFormulaCurveEditorTooBar.Dispose();
        _showPartitionCurveEditorToolBar.Dispose();
        _showFlatPriceCurveEditorToolBar.Dispose();
        _showPartitionShiftToolBar.Dispose();
        _showChatScraperBrokerAdminToolBar.Dispose();
        _showChatScraperProductAdminToolBar.Dispose();
        _showChatScraperShortcutsAdminToolBar.Dispose();
        _showChatScraperMarketAdminToolBar.Dispose();
        _showChatPriceSummaryToolBar.Dispose();
        _showDailyPricingToolBar.Dispose();
        _showChatScraperMessageAdminToolBar.Dispose();
        _showMonthEndRollToolBar.Dispose();
        // The Fx and Product subjects come last here although they are declared earlier; each
        // subject is independent, so the order does not matter.
        _showFxCurveEditorTooBar.Dispose();
        _showProductCurveEditorTooBar.Dispose();

        // With the fields null, Show calls become silent no-ops, and the On properties other than
        // OnShowDailyPricingToolBar return null.
        _showMarketsToolBar = null;
        _currentMarketsPageNumber = null;
        _showPublicationControlsToolBar = null;
        _showPremiumsEditorToolBar = null;
        _showUserAdminToolBar = null;
        _showCalendarAdminToolBar = null;
        _showFxPremiumsToolBar = null;
        _showCurveApprovalsToolBar = null;
        _showManualCurveEditorTooBar = null;
        _showFormulaCurveEditorTooBar = null;
        _showPartitionCurveEditorToolBar = null;
        _showFlatPriceCurveEditorToolBar = null;
        _showPartitionShiftToolBar = null;
        _showChatScraperBrokerAdminToolBar = null;
        _showChatScraperProductAdminToolBar = null;
        _showChatScraperShortcutsAdminToolBar = null;
        _showChatScraperMarketAdminToolBar = null;
        _showChatPriceSummaryToolBar = null;
        _showDailyPricingToolBar = null;
        _showChatScraperMessageAdminToolBar = null;
        _showMonthEndRollToolBar = null;
        _showFxCurveEditorTooBar = null;
        _showProductCurveEditorTooBar = null;
      }

      _disposed = true;
    }

    /// <summary>
    /// Each subject is created with its initial value, so subscribers see false before any Show
    /// call for that toolbar.
    /// </summary>
    private BehaviorSubject<bool> _showMarketsToolBar = new BehaviorSubject<bool>(false);
    /// <summary>
    /// The page number starts at 0.
    /// </summary>
    private BehaviorSubject<int> _currentMarketsPageNumber = new BehaviorSubject<int>(0);
    private BehaviorSubject<bool> _showPublicationControlsToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showPremiumsEditorToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showUserAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showCalendarAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showFxPremiumsToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showCurveApprovalsToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showManualCurveEditorTooBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showFormulaCurveEditorTooBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showFxCurveEditorTooBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showProductCurveEditorTooBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showPartitionCurveEditorToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showFlatPriceCurveEditorToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showPartitionShiftToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatScraperBrokerAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatScraperProductAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatScraperShortcutsAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatScraperMarketAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatPriceSummaryToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showDailyPricingToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showChatScraperMessageAdminToolBar = new BehaviorSubject<bool>(false);
    private BehaviorSubject<bool> _showMonthEndRollToolBar = new BehaviorSubject<bool>(false);

    /// <summary>
    /// Guards Dispose(bool) against a second release, whether it comes from Dispose or the
    /// finalizer.
    /// </summary>
    private bool _disposed;
  }
}
