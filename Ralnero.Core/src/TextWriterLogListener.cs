/*
 * Appends timestamped log lines to a file, opening a UTF-8 writer lazily on first write. If
 * opening fails, the file name is cleared so every later write is skipped without trying again.
 */
using System;
using System.Text;
using System.IO;

namespace Ralnero.Core
{
    public class TextWriterLogListener : LogListener
    {
        TextWriter writer;
        string fileName;

        public TextWriterLogListener(string file)
        {
            fileName = file;
        }

        public override void WriteLine(string level, string text)
        {
            if (EnsureWriter())
            {
                writer.WriteLine(string.Format("[{0}][{1}] {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), level, text));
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
            writer = null;
        }

        private bool EnsureWriter()
        {
            bool result = true;
            if (writer == null)
            {
                result = false;
                // A null name, whether passed in or cleared after a failed open, makes WriteLine
                // do nothing.
                if (fileName == null) { return result; }
                string sFullPath = Path.GetFullPath(fileName);

                // An IOException such as a sharing conflict waits 500 ms and retries once; any
                // other exception gives up at once.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        // The true flag appends to an existing file; the 4 KB buffer holds lines
                        // until Flush.
                        writer = new StreamWriter(sFullPath, true, Encoding.UTF8, 1024 * 4);
                        result = true;
                        break;
                    }
                    catch (IOException) { System.Threading.Thread.Sleep(500); continue; }
                    catch (UnauthorizedAccessException) { break; }
                    catch (Exception) { break; }
                }

                if (!result) { fileName = null; }
            }
            return result;
        }
    }
}
