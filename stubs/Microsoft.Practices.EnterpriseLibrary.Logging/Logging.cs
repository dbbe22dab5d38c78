// Stands in for Enterprise Library 6 logging (Microsoft.Practices.EnterpriseLibrary.Logging): LogWriterFactory,
// LogWriter and the static Logger. There is no loggingConfiguration to read: every entry is appended as one line
// to "trace.log" in the application's base directory.
using System;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriterFactory
    {
        public LogWriter Create()
        {
            return new LogWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log"));
        }
    }

    public class LogWriter
    {
        private readonly string _path;

        internal LogWriter(string path)
        {
            _path = path;
        }

        internal void Write(object message, string category, int priority)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}", DateTime.Now, category, priority, message, Environment.NewLine);
            lock (this)
            {
                File.AppendAllText(_path, line);
            }
        }
    }

    public static class Logger
    {
        private static LogWriter _writer;

        public static void SetLogWriter(LogWriter logWriter, bool throwIfSet)
        {
            if (_writer != null && throwIfSet)
                throw new InvalidOperationException("The LogWriter is already set.");
            _writer = logWriter;
        }

        public static void Write(object message, string category, int priority)
        {
            if (_writer == null)
                throw new InvalidOperationException("The LogWriter has not been set; call Logger.SetLogWriter first.");
            _writer.Write(message, category, priority);
        }
    }
}
