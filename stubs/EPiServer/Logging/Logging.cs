// Stand-in for EPiServer.Logging: a logger per class that writes through ASP.NET Core logging, or to the console before the host has started.
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace EPiServer.Logging
{
    public interface ILogger { void Log(LogLevel level, string message, Exception exception); }

    public static class LogManager
    {
        /// <summary>Set when the CMS stand-in starts; until then messages go to the console.</summary>
        public static ILoggerFactory LoggerFactory { get => loggerFactory; set => loggerFactory = value; }
        private static ILoggerFactory loggerFactory;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetLogger() => new Logger(new StackFrame(1).GetMethod()?.DeclaringType?.FullName ?? "EPiServer");

        public static ILogger GetLogger(Type type) => new Logger(type.FullName);

        private sealed class Logger(string name) : ILogger
        {
            /// <summary>Writes to the host's logging; to the console before a host has started or after its factory was disposed (a stopped host).</summary>
            public void Log(LogLevel level, string message, Exception exception)
            {
                var factory = loggerFactory;
                try
                {
                    if (factory != null)
                    {
                        factory.CreateLogger(name).Log(level, exception, "{Message}", message);
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    Interlocked.CompareExchange(ref loggerFactory, null, factory);
                }
                if (level >= LogLevel.Information)
                    Console.WriteLine($"{level}: {name}: {message}{(exception == null ? "" : Environment.NewLine + exception)}");
            }
        }
    }

    public static class LoggerExtensions
    {
        public static void Debug(this ILogger l, string m) => l.Log(LogLevel.Debug, m, null);
        public static void Information(this ILogger l, string m) => l.Log(LogLevel.Information, m, null);
        public static void Warning(this ILogger l, string m) => l.Log(LogLevel.Warning, m, null);
        public static void Error(this ILogger l, string m) => l.Log(LogLevel.Error, m, null);
        public static void Error(this ILogger l, string m, Exception e) => l.Log(LogLevel.Error, m, e);
    }
}
