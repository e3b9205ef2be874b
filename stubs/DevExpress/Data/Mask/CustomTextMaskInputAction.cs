// Stand-in for the DevExpress CustomTextMaskInputAction: the kind of edit a custom mask is asked about.
namespace DevExpress.Data.Mask
{
    public enum CustomTextMaskInputAction
    {
        Insert,
        Delete,
    }
}
