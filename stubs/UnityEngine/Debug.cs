// Stand-in for UnityEngine.Debug (engine; written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>Prints log lines to the player's output; drawing is inert.</summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // True only in the editor in this stub; Unity also reports true in a development
            // build.
            get { return Application.isEditor; }
        }

        private static void Write(string prefix, object message)
        {
            EnginePlayer.Output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        // A lone string (no arguments) is printed as it is, braces and all.
        private static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // A format string that does not match its arguments prints as written here, where
                // Unity's string formatting would throw a FormatException.
                return format;
            }
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        // The trace ends where the player's reflection call begins.
        public static void LogException(Exception exception)
        {
            string text = exception.ToString();
            int cut = text.IndexOf("   at InvokeStub_");
            Write("Exception: ", cut > 0 ? text.Substring(0, cut).TrimEnd() : text);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("", Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning: ", Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error: ", Format(format, args));
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
