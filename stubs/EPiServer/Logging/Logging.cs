// Stand-in for EPiServer.Logging: a logger per class that writes through ASP.NET Core logging, or to the console before the host has started.
using System.Diagnostics;
using System.Runtime.CompilerServices;
using MsLogging = Microsoft.Extensions.Logging;

namespace EPiServer.Logging
{
    public enum Level { Trace, Debug, Information, Warning, Error, Critical }

    public interface ILogger
    {
        bool IsEnabled(Level level);
        void Log(Level level, string message, Exception exception);
    }

    public static class LogManager
    {
        /// <summary>Set when the CMS stand-in starts; until then messages go to the console.</summary>
        public static MsLogging.ILoggerFactory LoggerFactory { get => loggerFactory; set => loggerFactory = value; }
        private static MsLogging.ILoggerFactory loggerFactory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetLogger() => new Logger(new StackFrame(1).GetMethod()?.DeclaringType?.FullName ?? "EPiServer");

        public static ILogger GetLogger(Type type) => new Logger(type.FullName);

        private sealed class Logger(string name) : ILogger
        {
            public bool IsEnabled(Level level) => Target(out _)?.IsEnabled((MsLogging.LogLevel)level) ?? level >= Level.Information;

            public void Log(Level level, string message, Exception exception)
            {
                var target = Target(out var factory);
                try
                {
                    if (target != null)
                    {
                        MsLogging.LoggerExtensions.Log(target, (MsLogging.LogLevel)level, exception, "{Message}", message);
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    Interlocked.CompareExchange(ref loggerFactory, null, factory);
                }
                if (level >= Level.Information)
                    Console.WriteLine($"{level}: {name}: {message}{(exception == null ? "" : Environment.NewLine + exception)}");
            }

            /// <summary>The host's logger, or null before a host has started or after its factory was disposed (a stopped host).</summary>
            private MsLogging.ILogger Target(out MsLogging.ILoggerFactory factory)
            {
                factory = loggerFactory;
                try { return factory?.CreateLogger(name); }
                catch (ObjectDisposedException)
                {
                    Interlocked.CompareExchange(ref loggerFactory, null, factory);
                    return null;
                }
            }
        }
    }

    public static class LoggerExtensions
    {
        public static void Debug(this ILogger l, string m) => l.Log(Level.Debug, m, null);
        public static void Information(this ILogger l, string m) => l.Log(Level.Information, m, null);
        public static void Warning(this ILogger l, string m) => l.Log(Level.Warning, m, null);
        public static void Error(this ILogger l, string m) => l.Log(Level.Error, m, null);
        public static void Error(this ILogger l, string m, Exception e) => l.Log(Level.Error, m, e);
    }
}
