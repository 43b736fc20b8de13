/*
 * Writes trace lines that name the calling method, optionally with text, a number the caller
 * passes in, the caller's file and line, or the whole stack below the caller. Every public method
 * is marked Conditional("DEBUG"), so calls to them are dropped from builds without that symbol.
 * Each method starts at stack depth 1 to skip its own frame. All but the two stack-dump methods
 * format the caller through Caller.
 */
using System;
using System.Diagnostics;

namespace DebugTracing
{
    public static class DebugHelpers
    {
        [Conditional("DEBUG")]
        public static void Trace()
        {
            // Depth 1 is the method that called Trace, so the line reads as that caller's
            // Type.Method and not as this helper.
            System.Diagnostics.Trace.WriteLine(Caller(new StackFrame(1)));
        }
        [Conditional("DEBUG")]
        public static void TraceText(string text)
        {
            System.Diagnostics.Trace.WriteLine(Caller(new StackFrame(1)) + ": " + text);
        }
        [Conditional("DEBUG")]
        public static void Dump()
        {
            // The true argument asks for the file and line of each frame. These appear only where
            // symbols are available.
            System.Diagnostics.Trace.WriteLine(new StackTrace(1, true).ToString());
        }
        [Conditional("DEBUG")]
        public static void TraceTextWithCode(string text, int lineNumber)
        {
            // The number comes from the caller, not from the stack. It is printed in parentheses,
            // giving for example "Form1.Load(42): text".
            System.Diagnostics.Trace.WriteLine(
                Caller(new StackFrame(1)) + "(" + lineNumber + "): " + text);
        }
        [Conditional("DEBUG")]
        public static void DumpText(string text)
        {
            System.Diagnostics.Trace.WriteLine(text + Environment.NewLine + new StackTrace(1, true));
        }
        [Conditional("DEBUG")]
        public static void Checkpoint()
        {
            // The file and line come only where the caller's symbols give them.
            var frame = new StackFrame(1, true);
            var place = frame.GetFileName() != null
                ? " in " + frame.GetFileName() + ":" + frame.GetFileLineNumber()
                : "";
            System.Diagnostics.Trace.WriteLine(Caller(frame) + place);
        }

        /// <summary>
        /// The method of a stack frame, as Type.Method.
        /// </summary>
        private static string Caller(StackFrame frame)
        {
            var method = frame.GetMethod();
            // DeclaringType.Name is the type name without its namespace.
            return method.DeclaringType.Name + "." + method.Name;
        }
    }
}
