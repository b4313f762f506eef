/*
 * Shows RichForm's CreateGBFont on a small subclass: it prints the chosen font and closes the
 * window by itself.
 */
using System;
using System.Windows.Forms;
using Valravia.IDE.Components.Controls;

namespace Examples
{
    class GBForm : RichForm
    {
        public GBForm()
        {
            Text = "RichForm";
            // CreateGBFont is protected, so only a subclass can call it. Per the tests, it gives 9
            // pt Microsoft YaHei when the OS major version is 6, and SimSun otherwise.
            Font = CreateGBFont();
            // OriginalFontName is the family that was asked for, even if the system drew the text
            // with a substitute.
            Controls.Add(new Label { Text = "中文字体 " + Font.OriginalFontName, AutoSize = true, Top = 20, Left = 20 });
        }
    }

    static class RichFormExample
    {
        public static void Run()
        {
            GBForm form = new GBForm();
            Console.WriteLine("font: {0} {1}pt (OS major version {2})", form.Font.OriginalFontName, form.Font.Size, Environment.OSVersion.Version.Major);
            // The window closes by itself after three seconds.
            Timer timer = new Timer { Interval = 3000 };
            // A Windows Forms Timer ticks on the UI thread, so Close runs on the form's own
            // thread, and closing the main form ends Application.Run.
            timer.Tick += delegate { form.Close(); };
            timer.Start();
            Application.Run(form);
        }
    }
}
