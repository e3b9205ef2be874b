// Stand-in for the DevExpress MaskType: None leaves typing alone; Custom hands each insertion to the
// editor's CustomMask handlers.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Custom,
    }
}
