using EPiServer.Logging;
using System;

namespace Lanvodex.Translation.Core.Business.Services
{
    /// <summary>
    /// Lazy-initializing holder. A non-null result of the initializer is cached for the lifetime of the process,
    /// a null result is remembered as absent and not probed again, and an initializer that throws is retried on the
    /// next access (unlike <see cref="Lazy{T}"/>, which caches a failure permanently).
    /// </summary>
    internal sealed class RetryableCache<T> where T : class
    {
        private static readonly ILogger logger = LogManager.GetLogger();

        private readonly Func<T> loader;
        private readonly string description;
        private readonly object gate = new object();

        /// <summary>
        /// Both fields are volatile, so the check before the lock can read them without taking the
        /// lock.
        /// </summary>
        private volatile T value;
        private volatile bool absent;

        public RetryableCache(Func<T> loader, string description)
        {
            this.loader = loader ?? throw new ArgumentNullException(nameof(loader));
            this.description = description;
        }

        public T Value
        {
            get
            {
                var current = value;
                // Checked once without the lock to avoid locking after the result is known. It is
                // checked again inside the lock so only one thread runs the loader.
                if (current != null || absent)
                {
                    return current;
                }

                lock (gate)
                {
                    if (value != null || absent)
                    {
                        return value;
                    }

                    try
                    {
                        var loaded = loader();
                        if (loaded == null)
                        {
                            absent = true;
                            logger.Information(description + " is not available; it will not be probed again.");
                            return null;
                        }

                        value = loaded;
                        return loaded;
                    }
                    catch (Exception e)
                    {
                        logger.Error("Couldn't load " + description + "; will retry on next access.", e);
                        return null;
                    }
                }
            }
        }
    }
}
