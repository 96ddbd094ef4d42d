/*
 * Collects trace output into an in-memory StringBuilder capped near 8192 characters, dropping the
 * oldest text to make room. Attach registers a single instance with Trace.Listeners, Current finds
 * it again, and Detach removes it. Text returns the raw buffer, while TraceList splits it into
 * per-line entries keyed by a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Nordator.Utilities.SystemManagement
{
    /// <summary>
    /// Implements an in-memory <see cref="System.Diagnostics.TraceListener"/>. You can use this class instead of the other existing TraceListeners to catch up some debug information in your production environment. It will maintain a memory buffer up to 8KB and store only the latest debug information.
    /// </summary>
    public class MemoryTraceListener : TextWriterTraceListener
    {
        private const int maxSize = 8192;
        private StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Private, so instances come only from Attach; the StringWriter wraps sb, so everything
        /// the base class writes lands in the buffer.
        /// </summary>
        private MemoryTraceListener()
        {
            Writer = new StringWriter(sb);
        }

        /// <summary>
        /// Gets the text currently traced in the memory buffer.
        /// </summary>
        public string Text
        {
            get
            {
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets the current trace inside the buffer as list of key values pairs where the key is the date where the trace was made and the value is the text of this trace.
        /// </summary>
        public List<KeyValuePair<DateTime, string>> TraceList
        {
            get
            {
                List<KeyValuePair<DateTime, string>> list = new List<KeyValuePair<DateTime, string>>();

                // Splitting on both CR and LF with empty entries removed yields one entry per
                // non-blank line, whatever the newline style.
                foreach (string txt in sb.ToString().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    list.Add(ParseTraceLine(txt));
                }

                return list;
            }
        }

        /// <summary>
        /// Attaches the current <see cref="MemoryTraceListener"/> to the <see cref="System.Diagnostics.Trace"/>.
        /// </summary>
        public static void Attach()
        {
            // Checks Current first, so repeated calls leave only one instance registered.
            if (MemoryTraceListener.Current == null)
                Trace.Listeners.Add(new MemoryTraceListener());
        }

        /// <summary>
        /// Detaches the current <see cref="MemoryTraceListener"/> from the <see cref="System.Diagnostics.Trace"/>.
        /// </summary>
        public static void Detach()
        {
            try
            {
                var mtl = MemoryTraceListener.Current;

                if (mtl != null)
                    Trace.Listeners.Remove(mtl);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get the current <see cref="MemoryTraceListener"/> if exists or null in otherwise.
        /// </summary>
        public static MemoryTraceListener Current
        {
            get
            {
                return Trace.Listeners.OfType<MemoryTraceListener>().FirstOrDefault();
            }
        }

        public override void WriteLine(string message)
        {
            // The extra 2 covers the line terminator added by the base WriteLine. Example: with
            // 8000 characters buffered and a 300-character message, 8302 exceeds 8192, so the
            // first 302 characters are removed and the buffer ends at 8000 again. A message longer
            // than the limit empties the buffer and is still written whole, so the limit can be
            // exceeded.
            if ((sb.Length + message.Length + 2) > maxSize)
            {
                sb.Remove(0, Math.Min(message.Length + 2, sb.Length));
            }

            base.WriteLine(message);
        }

        public override void Write(string message)
        {
            if ((sb.Length + message.Length) > maxSize)
            {
                sb.Remove(0, Math.Min(message.Length, sb.Length));
            }

            base.Write(message);
        }

        /// <summary>
        /// Clears the current trace buffer.
        /// </summary>
        public void Clear()
        {
            sb.Remove(0, sb.Length);
        }

        internal static KeyValuePair<DateTime, string> ParseTraceLine(string sTraceLine)
        {
            DateTime dt;
            string[] arrLine = sTraceLine.Split(new char[] { '-' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (arrLine.Length > 1 && DateTime.TryParse(arrLine[0], out dt))
            {
                return new KeyValuePair<DateTime, string>(dt, arrLine[1]);
            }
            else
            {
                // Lines that do not parse keep their full text and are stamped with the time
                // TraceList was read, not the time they were traced.
                return new KeyValuePair<DateTime, string>(DateTime.Now, sTraceLine);
            }
        }
    }
}
