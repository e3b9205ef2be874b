// Stand-in for the DevExpress SpinEventArgs: a spin of an editor, up or down; a handler sets Handled to keep the
// editor from changing its value itself.
namespace DevExpress.Xpf.Editors
{
    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }

        public bool Handled { get; set; }
    }
}
