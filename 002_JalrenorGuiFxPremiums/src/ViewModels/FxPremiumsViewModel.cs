/*
 * Holds the state the FX premiums screen binds to: the curve pips buffers both as data contracts
 * and as GUI models, the selected curve and period, and flags for busy text and dialogs. It
 * performs no loading or saving itself. Its commands are settable properties assigned from
 * outside, and every setter stores the value and then raises a change notification without an
 * equality check.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Fx.Premiums.Models;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using static Prism.Commands.DelegateCommand;

namespace Jalrenor.Gui.Fx.Premiums.ViewModels;

public class FxPremiumsViewModel : BindableBase
{
   #region Command
   /// <summary>
   /// These stay null until assigned from outside, since this class never creates them.
   /// </summary>
   public DelegateCommand AddNewFxCurvePeriodCommand { get; set; }
   public DelegateCommand RemoveFxCurvePeriodCommand { get; set; }
   #endregion

   #region Private Member
   /// <summary>
   /// A plain list, so adding to it notifies nothing; only replacing it through FxCurvePips raises
   /// a change.
   /// </summary>
   private List<FxCurvePipsBuffer> _fxCurvePipsBuffer = new();
   private ObservableCollection<FxCurvePipsBufferGui> _fxCurvePipsBufferGui = new();
   /// <summary>
   /// Both selections start as fresh empty instances, so bindings to their members see defaults
   /// rather than null before anything is selected.
   /// </summary>
   private FxCurvePipsBufferGui _selectedFxCurvePipsGui = new();
   private FxPipsBufferPeriodGui _selectedFxPipsBufferPeriodGui = new();
   private bool _isSelectedFxPips;
   private bool _showDialog;
   private bool _showCompletedDialog;
   private bool _isBusy;
   private string _busyText;
   #endregion

   #region Public Property
   /// <summary>
   /// Replacing this instance raises no change notification, so bindings only pick up changes made
   /// to its members.
   /// </summary>
   public MessageDialogViewModel MessageDialog { get; set; } = new MessageDialogViewModel();

   public List<FxCurvePipsBuffer> FxCurvePips
   {
      get { return _fxCurvePipsBuffer; }
      set
      {
         _fxCurvePipsBuffer = value;
         RaisePropertyChanged(nameof(FxCurvePips));
      }
   }

   public ObservableCollection<FxCurvePipsBufferGui> FxCurvePipsGui
   {
      get { return _fxCurvePipsBufferGui; }
      set
      {
         _fxCurvePipsBufferGui = value;
         RaisePropertyChanged(nameof(FxCurvePipsGui));
      }
   }

   public FxCurvePipsBufferGui SelectedFxCurvePipsGui
   {
      get { return _selectedFxCurvePipsGui; }
      set
      {
         _selectedFxCurvePipsGui = value;
         RaisePropertyChanged(nameof(SelectedFxCurvePipsGui));
      }
   }

   public FxPipsBufferPeriodGui SelectedFxPipsBufferPeriodGui
   {
      get { return _selectedFxPipsBufferPeriodGui; }
      set
      {
         _selectedFxPipsBufferPeriodGui = value;
         RaisePropertyChanged(nameof(SelectedFxPipsBufferPeriodGui));
      }
   }

   public bool IsSelectedFxPips
   {
      get { return _isSelectedFxPips; }
      set
      {
         _isSelectedFxPips = value;
         RaisePropertyChanged(nameof(IsSelectedFxPips));
      }
   }
   public bool IsBusy
   {
      get { return _isBusy; }
      set
      {
         _isBusy = value;
         RaisePropertyChanged(nameof(IsBusy));
      }
   }

   public string BusyText
   {
      get { return _busyText; }
      set
      {
         _busyText = value;
         RaisePropertyChanged(nameof(BusyText));
      }
   }
   public bool ShowDialog
   {
      get { return _showDialog; }
      set
      {
         _showDialog = value;
         RaisePropertyChanged(nameof(ShowDialog));
      }
   }
   public bool ShowCompletedDialog
   {
      get { return _showCompletedDialog; }
      set
      {
         _showCompletedDialog = value;
         RaisePropertyChanged(nameof(ShowCompletedDialog));
      }
   }

   #endregion
}
