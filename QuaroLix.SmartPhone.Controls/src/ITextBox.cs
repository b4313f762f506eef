/*
 * Describes a text box by line mode, password masking character and scroll bars, all read-only.
 */
using System.Windows.Forms;
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface ITextBox : IControl
    {
        bool Multiline { get; }
        char PasswordChar { get; }
        ScrollBars ScrollBars { get; }
    }
}
