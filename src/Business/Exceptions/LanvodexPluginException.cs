/*
 * Root of the plugin's exceptions; the virtual Key defaults to "general.error", and subclasses
 * such as ValidationException override it with their own identifier.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class LanvodexPluginException : Exception
    {
        public LanvodexPluginException() : base()
        {
        }

        public LanvodexPluginException(string message) : base(message)
        {
        }

        public LanvodexPluginException(string message, Exception cause) : base(message, cause)
        {
        }

        public virtual string Key => "general.error";
    }
}
