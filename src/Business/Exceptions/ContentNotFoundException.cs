/*
 * Error for missing content, keyed "content.not.found"; the project and project item variants
 * derive from it, so catching this type also catches them.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ContentNotFoundException : LanvodexPluginException
    {
        public ContentNotFoundException() : base()
        {
        }

        public ContentNotFoundException(string message) : base(message)
        {
        }

        public ContentNotFoundException(string message, Exception cause) : base(message, cause)
        {
        }

        public override string Key => "content.not.found";
    }
}
