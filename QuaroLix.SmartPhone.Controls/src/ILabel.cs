/*
 * Exposes a label's text, colours and font as read-only values, on top of IControl.
 */
using System.Drawing;
using UmcProvider;

namespace QuaroLix.SmartPhone.Controls
{
    public interface ILabel : IControl
    {
        string Text { get; }
        Color BackColor { get; }
        Font Font { get; }
        Color ForeColor { get; }
    }
}
