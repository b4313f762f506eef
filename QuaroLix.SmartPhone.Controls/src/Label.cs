/*
 * Pairs a Windows Forms label with a converter type that carries label members as plain values.
 * Label explicitly implements its IControl and IUmc members by forwarding to the inherited control
 * properties. UmcLabel stores each of its members in an auto-property with a private setter.
 */
using System.Windows.Forms;
using System.Drawing;
using UmcProvider;
using UmcProvider.Controls;
using System.ComponentModel.Design;
using System.ComponentModel;
namespace QuaroLix.SmartPhone.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Label), "Label.bmp")]
    [Designer(typeof(UmcDesigner<ILabel>))]
    public sealed class Label : System.Windows.Forms.Label, ILabel
    {
        #region IControl 成员

        /// <summary>
        /// These explicit implementations return the inherited Windows Forms values, so reads
        /// through IControl reflect the control's current state.
        /// </summary>
        bool IControl.Enabled
        {
            get { return this.Enabled; }
        }

        Size IControl.Size
        {
            get { return this.Size; }
        }

        Point IControl.Location
        {
            get { return this.Location; }
        }

        #endregion

        #region IUmc 成员

        string IUmc.Name
        {
            get { return this.Name; }
        }

        #endregion
    }

    /// <summary>
    /// Because every setter is private, outside code can read these values but cannot assign them.
    /// </summary>
    public sealed class UmcLabel : DefaultConverter<UmcLabel, QuaroLix.SmartPhone.Controls.Label>, ILabel
    {
        #region IControl 成员

        public bool Enabled { get; private set; }

        public bool Visible { get; private set; }

        public Size Size { get; private set; }

        public Point Location { get; private set; }

        #endregion

        #region ILabel 成员

        public string Text { get; private set; }

        public Color BackColor { get; private set; }

        public Font Font { get; private set; }

        public Color ForeColor { get; private set; }

        #endregion

        #region IUmc 成员

        public string Name { get; private set; }

        #endregion
    }
}
