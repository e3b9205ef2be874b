/*
 * Code-behind for the message dialog control, which only loads its XAML content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Fx.Premiums.Views;

[ExcludeFromCodeCoverage]
public partial class MessageDialogControl : UserControl
{
   public MessageDialogControl()
   {
      InitializeComponent();
   }
}
