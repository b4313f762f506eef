/*
 * Picks an example by its first argument and runs it. Only AspHost receives the whole argument
 * list, since it also needs a port and a folder.
 */
using System;

namespace Examples
{
    /// <summary>
    /// Runs the short example of one library, named by the first argument.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The Windows Forms examples run on this thread, which Windows Forms expects to be a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With no arguments, the switch sees null and falls to the usage line.
            switch (args.Length > 0 ? args[0] : null)
            {
                case "ReflectionUtil": ReflectionUtilExample.Run(); break;
                case "RichForm": RichFormExample.Run(); break;
                // args[0] is still "AspHost" here, so the port is args[1] and the folder is
                // args[2].
                case "AspHost": AspHostExample.Run(args); break;
                case "Label": LabelExample.Run(); break;
                case "Registration": RegistrationExample.Run(); break;
                default: Console.WriteLine("usage: Examples.exe ReflectionUtil|RichForm|AspHost PORT FOLDER|Label|Registration"); break;
            }
        }
    }
}
