/*
 * Bindable GUI row for one buffer period of a curve: whether it is a business day, its start time
 * and its pips buffer. Change notification comes from the DevExpress BindableBase, not Prism's,
 * and each setter notifies even when the value is unchanged.
 */
using DevExpress.Mvvm;

namespace Jalrenor.Gui.Fx.Premiums.Models;

public class FxPipsBufferPeriodGui: BindableBase
{
   private bool _isBusinessDay;
   private TimeSpan _startTime;
   private int _pipsBuffer;
   public bool IsBusinessDay
   {
      get
      {
         return _isBusinessDay;
      }
      set
      {
         _isBusinessDay = value;
         RaisePropertyChanged(nameof(IsBusinessDay));
      }
   }
   public TimeSpan StartTime
   {
      get
      {
         return _startTime;
      }
      set
      {
         _startTime = value;
         RaisePropertyChanged(nameof(StartTime));
      }
   }
   public int PipsBuffer
   {
      get
      {
         return _pipsBuffer;
      }
      set
      {
         _pipsBuffer = value;
         RaisePropertyChanged(nameof(PipsBuffer));
      }
   }
}
