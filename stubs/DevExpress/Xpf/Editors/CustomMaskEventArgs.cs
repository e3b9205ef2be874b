// Stand-in for the DevExpress CustomMaskEventArgs: describes one edit of a custom-masked TextEdit; a
// handler cancels it or replaces the resulting text and cursor position.
using DevExpress.Data.Mask;

namespace DevExpress.Xpf.Editors
{
    public class CustomMaskEventArgs : EventArgs
    {
        public CustomMaskEventArgs(CustomTextMaskInputAction actionType, string insertedText, string resultEditText,
            int resultCursorPosition)
        {
            ActionType = actionType;
            InsertedText = insertedText;
            ResultEditText = resultEditText;
            ResultCursorPosition = resultCursorPosition;
        }

        public CustomTextMaskInputAction ActionType { get; }

        public string InsertedText { get; }

        public string ResultEditText { get; private set; }

        public int ResultCursorPosition { get; private set; }

        public bool IsCanceled { get; private set; }

        public void Cancel() => IsCanceled = true;

        public void SetResult(string resultEditText, int resultCursorPosition)
        {
            ResultEditText = resultEditText;
            ResultCursorPosition = resultCursorPosition;
        }
    }
}
