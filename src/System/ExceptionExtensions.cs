/*
 * Writes an exception, optionally preceded by a prefix line, to System.Diagnostics.Trace at a
 * level the caller chooses; both public overloads go through one formatter.
 */
using System.Diagnostics;

namespace System
{
    internal static class ExceptionExtensions
    {
        public static void Trace(this Exception exception, TraceEventType? type = TraceEventType.Error)
        {
            TraceInternal(exception, null, type);
        }

        public static void Trace(this Exception exception, string prefix, TraceEventType? type = TraceEventType.Error)
        {
            TraceInternal(exception, prefix, type);
        }

        private static void TraceInternal(Exception exception, string? prefix, TraceEventType? type)
        {
            // A null level makes the call a no-op.
            if (!type.HasValue)
                return;

            var log = prefix != null ? $"{prefix}{Environment.NewLine}{exception}" : $"{exception}";

            Trace(type, log);
        }

        private static void Trace(TraceEventType? type, string info)
        {
            switch (type)
            {
                case TraceEventType.Information:
                    // global:: is needed because inside this class the name Trace binds to its own
                    // methods.
                    global::System.Diagnostics.Trace.TraceInformation(info);
                    break;
                case TraceEventType.Warning:
                    global::System.Diagnostics.Trace.TraceWarning(info);
                    break;
                // Error and every level other than Information or Warning, such as Verbose, go to
                // TraceError.
                default:
                    global::System.Diagnostics.Trace.TraceError(info);
                    break;
            }
        }
    }
}
