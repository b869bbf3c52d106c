/*
 * Validation error for a status change that the given save action does not permit; unlike
 * CannotChangeStatusException its message also names the action, and content must be non-null.
 */
using EPiServer.Core;
using EPiServer.DataAccess;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class StatusActionNotAllowedException : ValidationException
    {
        private readonly string message;

        public StatusActionNotAllowedException(IContent content, VersionStatus status, SaveAction action) : base()
        {
            message = $"Cannot change status=\"{status}\" for content id=\"{content.ContentLink}\" name=\"{content.Name}\" with action=\"{action}\"";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "status.action.not.allowed";
    }
}
