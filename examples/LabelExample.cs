/*
 * Builds a form with two labels, converts each one with UmcLabel.Convert, and prints the converted
 * properties so it is visible what the conversion carries over.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuaroLix.SmartPhone.Controls;
using Label = QuaroLix.SmartPhone.Controls.Label;

namespace Examples
{
    static class LabelExample
    {
        /// <summary>
        /// Makes a form with two labels and prints the UmcLabel that each converts to.
        /// </summary>
        public static void Run()
        {
            Form form = new Form();
            form.Controls.Add(new Label { Name = "title", Text = "Welcome", ForeColor = Color.Navy, Location = new Point(10, 10), Size = new Size(200, 24) });
            // This label is disabled, so its printed line shows Enabled=False, while the first
            // label keeps the default.
            form.Controls.Add(new Label { Name = "hint", Text = "Tap to start", Enabled = false, Location = new Point(10, 40), Size = new Size(200, 20) });
            // The loop casts every control to Label. That works only because nothing else was
            // added; any other control would throw InvalidCastException.
            foreach (Label label in form.Controls)
            {
                UmcLabel umc = UmcLabel.Convert(label);
                // Colours print by their Name, so the first label's ForeColor shows as Navy.
                Console.WriteLine("{0}: Text={1} ForeColor={2} BackColor={3} Font={4} Size={5} Location={6} Enabled={7} Visible={8}",
                    umc.Name, umc.Text, umc.ForeColor.Name, umc.BackColor.Name, umc.Font.Name, umc.Size, umc.Location, umc.Enabled, umc.Visible);
            }
        }
    }
}
