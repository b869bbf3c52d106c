/*
 * Validation error for a content item whose version status cannot be changed; the message names
 * the status, content link and name, so content must be non-null.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class CannotChangeStatusException : ValidationException
    {
        private readonly string message;

        public CannotChangeStatusException(IContent content, VersionStatus status) : base()
        {
            message = $"Cannot change status=\"{status}\" for content id=\"{content.ContentLink}\" name=\"{content.Name}\"";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "cannot.change.status";
    }
}
