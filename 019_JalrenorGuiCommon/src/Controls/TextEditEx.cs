using DevExpress.Xpf.Editors;

namespace Jalrenor.Gui.Common.Controls;

/// <summary>
/// Text editor for numeric entry. Behaviours such as TextEditNegativeSignBehavior recognise it
/// and set its EditValue to 0 before a minus sign is typed into an empty box.
/// </summary>
public class TextEditEx : TextEdit
{
}
