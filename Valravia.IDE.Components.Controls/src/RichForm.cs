/*
 * A Windows Forms base form that gives subclasses a 9-point font chosen by the operating system's
 * major version.
 */
using System;
using System.Windows.Forms;

namespace Valravia.IDE.Components.Controls
{
    public class RichForm : Form
    {
        public RichForm()
        { }
        /// <summary>
        /// 兼容windows8的GB字体
        /// </summary>
        protected System.Drawing.Font CreateGBFont()
        {
            // Only major version 6 selects YaHei; every other major version, older or newer, gets
            // SimSun.
            if (System.Environment.OSVersion.Version.Major == 6)
            {
                return new System.Drawing.Font("Microsoft YaHei", 9);
            }
            else
            {
                return new System.Drawing.Font("SimSun", 9);
            }
        }
    }
}
