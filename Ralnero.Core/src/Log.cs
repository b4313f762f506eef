/*
 * Static hub that fans each message out to every registered listener. Each writer formats the
 * message with string.Format, writes it under a level tag, then flushes that listener at once. One
 * lock is held for the whole loop, so lines from different threads are written one message at a
 * time. Assert and the If variants only gate WriteError and WriteInfo on a condition.
 */
using System;
using System.Collections.Generic;

namespace Ralnero.Core
{
    public class Log
    {
        /// <summary>
        /// Get the listeners who listen to log.
        /// </summary>
        public static IList<LogListener> Listeners
        {
            get 
            {
                lock (critSec) { return listeners; }
            }
        }
        /// <summary>
        /// Listeners.
        /// </summary>
        private static IList<LogListener> listeners = new List<LogListener>();
        /// <summary>
        /// A critical section to protect listeners
        /// </summary>
        private static readonly object critSec = new object();

        /// <summary>
        /// Writes an error if condition is false.
        /// </summary>
        public static void Assert(bool condition) { Assert(condition, "Assert Failed!"); }

        /// <summary>
        /// Writes an error if condition is false.
        /// </summary>
        public static void Assert(bool condition, string format, params object[] objs)
        {
            if (!condition) { WriteError(format, objs); }
        }

        public static void WriteInfoIf(bool condition, string format, params object[] objs)
        { if (condition) WriteInfo(format, objs); }

        public static void WriteInfo(string format, params object[] objs)
        {
            lock (critSec)
            {
                foreach (LogListener listener in listeners)
                {
                    // Formatting happens inside the loop, once per listener; with no listeners
                    // nothing is formatted, and a malformed format throws FormatException before
                    // any listener is written.
                    listener.WriteLine("Info", string.Format(format, objs));
                    // Flushing after each line keeps buffered file output from lagging behind the
                    // console.
                    listener.Flush();
                }
            }
        }

        public static void WriteErrorIf(bool condition, string format, params object[] objs)
        { if (condition) WriteError(format, objs); }

        public static void WriteError(string format, params object[] objs)
        {
            lock (critSec)
            {
                foreach (LogListener listener in listeners)
                {
                    listener.WriteLine("Error", string.Format(format, objs));
                    listener.Flush();
                }
            }
        }

        public static void WriteException(Exception e, string format, params object[] objs)
        {
            lock (critSec)
            {
                foreach (LogListener listener in listeners)
                {
                    listener.WriteLine("Exception", string.Format(format, objs));
                    // Each exception yields two lines: the formatted message, then e.ToString()
                    // with type, message and stack trace.
                    listener.WriteLine("Exception", e.ToString());
                    listener.Flush();
                }
            }
        }
    }
}
