/*
 * Base for log sinks: subclasses implement WriteLine and may override Flush, Close and
 * Dispose(bool), which the public Dispose and the finalizer both call.
 */
using System;
using System.Collections.Concurrent;

namespace Ralnero.Core
{
    public abstract class LogListener : IDisposable
    {
        protected bool disposed = false;

        ~LogListener() { Dispose(false); }

        public virtual void Flush() { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }

        protected virtual void Close() { }

        public abstract void WriteLine(string level, string text);
    }
}
