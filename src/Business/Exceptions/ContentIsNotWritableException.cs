/*
 * Error for content that cannot be edited; the message lists link, name and original type, and
 * null content still builds, leaving those three fields empty.
 */
using EPiServer;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ContentIsNotWritableException : LanvodexPluginException
    {
        private readonly string message;

        public ContentIsNotWritableException(IContent content) : base()
        {
            message = $"Content id=\"{content?.ContentLink}\" name=\"{content?.Name}\" type=\"{content?.GetOriginalType()}\" is not writable";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "content.not.writable";
    }
}
