/*
 * Carries the event type, the line a listener produced and the raw source name to Log subscribers.
 */
using System;
using System.Diagnostics;

namespace LocalTracer
{
	public class LogEventArgs : EventArgs
	{
		public string Source;
		public string logMessage;
		public TraceEventType eventType;

		public LogEventArgs(TraceEventType et, string lm, string source)
		{
			logMessage = lm;
			eventType = et;
			Source = source;
		}
	}
}
