/*
 * Error for content that lacks versioning; the message reads the content's link and name without
 * null checks, so the constructor requires non-null content.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ContentNotVersionableException : LanvodexPluginException
    {
        private readonly string message;

        public ContentNotVersionableException(IContent content) : base()
        {
            message = $"Content id=\"{content.ContentLink}\" name=\"{content.Name}\" is not versionable";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "content.not.versionable";
    }
}
