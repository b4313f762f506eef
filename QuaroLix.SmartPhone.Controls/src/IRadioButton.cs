/*
 * Exposes a radio button's checked state, read-only like the check box contract.
 */
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface IRadioButton : IControl
    {
        bool Checked { get; }
    }
}
