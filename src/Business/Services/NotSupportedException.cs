/*
 * A message-only exception whose name also exists in System; the imports decide which one a file
 * means.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services
{
    public class NotSupportedException : Exception
    {
        public NotSupportedException(string message) : base(message)
        {
        }
    }
}
