/*
 * Tests RichForm's font choice, UmcLabel.Convert, and which Label properties a Windows Forms
 * design surface shows.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using QuaroLix.SmartPhone.Controls;
using Valravia.IDE.Components.Controls;
using Xunit;
using Label = QuaroLix.SmartPhone.Controls.Label;

namespace Tests
{
    public class FormTests
    {
        /// <summary>
        /// The subclass only exists to expose the protected CreateGBFont.
        /// </summary>
        class GBForm : RichForm
        {
            public Font GBFont { get { return CreateGBFont(); } }
        }

        [Fact]
        public void CreateGBFontPicksYaHeiOnMajorVersionSixElseSimSun()
        {
            using (GBForm form = new GBForm())
            {
                Font font = form.GBFont;
                // The expected font depends on the machine running the test: major version 6
                // expects Microsoft YaHei, and any other, such as 10, expects SimSun.
                Assert.Equal(Environment.OSVersion.Version.Major == 6 ? "Microsoft YaHei" : "SimSun", font.OriginalFontName);
                Assert.Equal(9f, font.Size);
            }
        }

        [Fact]
        public void LabelConvertsToUmcLabel()
        {
            Font font = new Font(FontFamily.GenericSerif, 12);
            // Every property is set away from its default, so a property the conversion drops
            // would fail its assert.
            Label label = new Label { Name = "title", Text = "Hello", BackColor = Color.Navy, ForeColor = Color.Yellow, Font = font,
                Size = new Size(120, 30), Location = new Point(5, 7), Enabled = false, Visible = false };
            UmcLabel umc = UmcLabel.Convert(label);
            Assert.Equal("title", umc.Name);
            Assert.Equal("Hello", umc.Text);
            Assert.Equal(Color.Navy, umc.BackColor);
            Assert.Equal(Color.Yellow, umc.ForeColor);
            // Assert.Same checks reference identity, so the converted label must hold the very
            // Font object that was passed in.
            Assert.Same(font, umc.Font);
            Assert.Equal(new Size(120, 30), umc.Size);
            Assert.Equal(new Point(5, 7), umc.Location);
            Assert.False(umc.Enabled);
            Assert.False(umc.Visible);
        }

        [Fact]
        public void DesignerShowsOnlyILabelsProperties()
        {
            using (DesignSurface surface = new DesignSurface())
            {
                // Loading a Form as the root gives the surface a host that can create and site
                // components.
                surface.BeginLoad(typeof(Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Label label = (Label)host.CreateComponent(typeof(Label), "label1");
                // Because the label is sited on a designer, TypeDescriptor applies the designer's
                // property filtering.
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(label);
                foreach (string name in new[] { "Name", "Enabled", "Visible", "Size", "Location", "Text", "BackColor", "Font", "ForeColor" })
                    Assert.NotNull(properties[name]);
                // Properties outside the label's own set, such as TextAlign and AutoSize, must not
                // appear.
                Assert.Null(properties["TextAlign"]);
                Assert.Null(properties["AutoSize"]);
            }
        }
    }
}
