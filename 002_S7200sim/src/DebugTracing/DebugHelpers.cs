using System.Diagnostics;

namespace DebugTracing
{
    /// <summary>
    /// Every method carries Conditional("DEBUG"). Calls to them, including evaluation of their
    /// arguments, are dropped from builds that do not define DEBUG.
    /// </summary>
    public static class DebugHelpers
    {
        [Conditional("DEBUG")]
        public static void Trace()
        {
        }
        [Conditional("DEBUG")]
        public static void TraceText(string text)
        {
        }
        [Conditional("DEBUG")]
        public static void Dump()
        {
        }
        [Conditional("DEBUG")]
        public static void TraceTextWithCode(string text, int lineNumber)
        {
        }
        [Conditional("DEBUG")]
        public static void DumpText(string text)
        {
        }
        [Conditional("DEBUG")]
        public static void Checkpoint()
        {
        }
    }
}
