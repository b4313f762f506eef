/*
 * Writes log lines to standard output, stamped with the time of day and the level, taking
 * Console.Out lazily on first write.
 */
using System;
using System.IO;

namespace Ralnero.Core
{
    public class ConsoleLogListener : LogListener
    {
        TextWriter writer;
        public ConsoleLogListener() { }

        public override void WriteLine(string level, string text)
        {
            if (EnsureWriter())
            {
                writer.WriteLine(string.Format("[{0}][{1}] {2}", DateTime.Now.ToString("HH:mm:ss.fff"), level, text));
            }
        }

        public override void Flush()
        {
            if (writer != null) { writer.Flush(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Close(); }
        }

        protected override void Close()
        {
            if (writer != null) { writer.Close(); }
            // Clearing the field lets a later WriteLine fetch Console.Out again through
            // EnsureWriter.
            writer = null;
        }

        private bool EnsureWriter()
        {
            if (writer == null)
            {
                writer = Console.Out;
            }
            // Returns true on every call, so WriteLine always writes.
            return true;
        }
    }
}
