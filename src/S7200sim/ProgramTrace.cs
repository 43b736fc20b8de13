using System.Diagnostics;

using LocalTracer;

namespace S7200sim
{
    /// <summary>
    /// система трассировки программы
    /// </summary>
    internal static class ProgramTrace
    {
        /// <summary>
        /// Источник трассировки программы. It passes all events, and its listener
        /// "OutputWindowListener" is added here rather than in app.config, so the program and
        /// its tests get the same wiring.
        /// </summary>
        public static readonly TraceSource Source = CreateSource();

        private static TraceSource CreateSource()
        {
            var source = new TraceSource("S7200sim", SourceLevels.All);
            source.Listeners.Add(new OutputWindowTraceListener("OutputWindowListener"));
            return source;
        }
    }
}
