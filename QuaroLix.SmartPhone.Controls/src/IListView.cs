/*
 * Describes a list view by its two image lists, view mode and header style, all read-only.
 */
using System.Windows.Forms;
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface IListView : IControl
    {
        ImageList SmallImageList { get; }
        ImageList LargeImageList { get; }
        View View { get; }
        ColumnHeaderStyle HeaderStyle { get; }
    }
}
