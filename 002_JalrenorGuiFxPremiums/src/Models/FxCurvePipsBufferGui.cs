/*
 * Bindable GUI model of one FX curve's pips buffer: its id, currency pair, edit flag and an
 * observable list of buffer periods. Each setter stores the value and then raises a Prism change
 * notification with no equality check, so assigning the same value still notifies bindings.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Jalrenor.Gui.Fx.Premiums.Models;

public class FxCurvePipsBufferGui : BindableBase, IEnumerable
{
   #region Private Member
   /// <summary>
   /// Starts as an empty collection, so bindings see no periods rather than null; adding or
   /// removing items notifies through the collection itself.
   /// </summary>
   private ObservableCollection<FxPipsBufferPeriodGui> _fxPipsPeriod = new();
   private int _curveId;
   private string _currencyPair;
   private bool _allowEdit;
   #endregion

   #region Public Property
   public int CurveId
   {
      get
      {
         return _curveId;
      }
      set
      {
         _curveId = value;
         RaisePropertyChanged(nameof(CurveId));
      }
   }
   public string CurrencyPair
   {
      get
      {
         return _currencyPair;
      }
      set
      {
         _currencyPair = value;
         RaisePropertyChanged(nameof(CurrencyPair));
      }
   }
   public bool AllowEdit
   {
      get
      {
         return _allowEdit;
      }
      set
      {
         _allowEdit = value;
         RaisePropertyChanged(nameof(AllowEdit));
      }
   }
   public ObservableCollection<FxPipsBufferPeriodGui> FxCurvePips
   {
      get
      {
         return _fxPipsPeriod;
      }
      set
      {
         _fxPipsPeriod = value;
         RaisePropertyChanged(nameof(FxCurvePips));
      }
   }
   #endregion

   public IEnumerator GetEnumerator()
   {
      throw new NotImplementedException();
   }
}
