// Stand-in for the DevExpress GridMenuEventArgs: a grid context menu about to open; a handler sets Handled
// to keep it closed.
namespace DevExpress.Xpf.Grid
{
    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, GridMenuInfo menuInfo)
        {
            MenuType = menuType;
            MenuInfo = menuInfo;
        }

        public GridMenuType MenuType { get; }

        public GridMenuInfo MenuInfo { get; }

        public bool Handled { get; set; }
    }
}
