/*
 * Exposes a check box's checked state as a read-only member.
 */
using System.Windows.Forms;
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface ICheckBox : IControl
    {
        bool Checked { get; }
    }
}
