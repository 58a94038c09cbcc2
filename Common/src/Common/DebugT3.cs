/*
 * Sends debug text to the attached debugger output when LogLevel is above zero and, only when
 * LogLevel is exactly 2, also keeps a copy in the shared static DebugLog buffer. All four methods
 * share that buffer and the same rule for it. It is created on first use with DebugLogSize
 * capacity. When the next message would push it past DebugLogSize characters, it is replaced by an
 * empty buffer, so earlier text is dropped rather than trimmed.
 */
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

namespace Common
{
    public class DebugT3
    {
        /// <summary>
        /// 0 silences all output, 1 writes to the debugger only, 2 also buffers into DebugLog;
        /// values above 2 reach the debugger but are not buffered.
        /// </summary>
        public static int LogLevel = 1;
        public static int DebugLogSize = 32768;
        /// <summary>
        /// Stays null until the first write at level 2, so readers must handle null.
        /// </summary>
        public static StringBuilder DebugLog;

        public static void WriteLine(string message)
        {
            if(DebugT3.LogLevel>0)
                Debug.WriteLine(message);

            if (DebugT3.LogLevel == 2)
            {
                if(DebugLog == null)
                    DebugLog = new StringBuilder(DebugLogSize);

                // Example: with 32760 characters held and a 10-character message, 32770 exceeds
                // 32768, so the log restarts empty and holds only the new message.
                if(DebugLog.Length + message.Length > DebugLogSize)
                    DebugLog = new StringBuilder(DebugLogSize);
                DebugLog.AppendLine(message);
            }
        }

        /// <summary>
        /// The category reaches only the debugger output; the buffered copy holds the message
        /// alone.
        /// </summary>
        public static void WriteLine(string message, string category)
        {
            if (DebugT3.LogLevel > 0)
                Debug.WriteLine(message,category);

            if (DebugT3.LogLevel == 2)
            {
                if (DebugLog == null)
                    DebugLog = new StringBuilder(DebugLogSize);

                if (DebugLog.Length + message.Length > DebugLogSize)
                    DebugLog = new StringBuilder(DebugLogSize);
                DebugLog.AppendLine(message);
            }
        }

        /// <summary>
        /// Unlike WriteLine, no line terminator is added to either the debugger output or the
        /// buffer.
        /// </summary>
        public static void Write(string message)
        {
            if (DebugT3.LogLevel > 0)
                Debug.Write(message);

            if (DebugT3.LogLevel == 2)
            {
                if (DebugLog == null)
                    DebugLog = new StringBuilder(DebugLogSize);

                if (DebugLog.Length + message.Length > DebugLogSize)
                    DebugLog = new StringBuilder(DebugLogSize);
                DebugLog.Append(message);
            }
        }

        public static void Write(string message, string category)
        {
            if (DebugT3.LogLevel > 0)
                Debug.Write(message,category);

            if (DebugT3.LogLevel == 2)
            {
                if (DebugLog == null)
                    DebugLog = new StringBuilder(DebugLogSize);

                if (DebugLog.Length + message.Length > DebugLogSize)
                    DebugLog = new StringBuilder(DebugLogSize);
                DebugLog.Append(message);
            }
        }
    }
}
