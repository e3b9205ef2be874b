// Stand-in for the DevExpress summary kinds: a summary item whose value the grid's owner works out itself.
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        None,
        Custom
    }
}
