using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Fx.Premiums.ViewModels;

/// <summary>
/// Texts and OK commands of the premiums screen's two dialogs: the message list and the completed message.
/// </summary>
public class MessageDialogViewModel : BindableBase
{
   private IList<string> _dialogMessages = new List<string>();
   private string _dialogMessage;

   public DelegateCommand DialogOkCommand { get; set; }
   public DelegateCommand CompletedDialogOkCommand { get; set; }

   public IList<string> DialogMessages
   {
      get { return _dialogMessages; }
      set
      {
         _dialogMessages = value;
         RaisePropertyChanged(nameof(DialogMessages));
      }
   }

   public string DialogMessage
   {
      get { return _dialogMessage; }
      set
      {
         _dialogMessage = value;
         RaisePropertyChanged(nameof(DialogMessage));
      }
   }
}
