using System;
using System.Drawing;
using Valravia.IDE.Components.Controls;
using Xunit;

namespace Tests
{
    public class FormTests
    {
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
                Assert.Equal(Environment.OSVersion.Version.Major == 6 ? "Microsoft YaHei" : "SimSun", font.OriginalFontName);
                Assert.Equal(9f, font.Size);
            }
        }
    }
}
