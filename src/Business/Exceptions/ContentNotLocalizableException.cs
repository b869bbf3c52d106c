/*
 * Error for content without language support; every field uses null-conditional access, so null
 * content yields a message with empty id, name and type.
 */
using EPiServer;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ContentNotLocalizableException : LanvodexPluginException
    {
        private readonly string message;

        public ContentNotLocalizableException(IContent content) : base()
        {
            message = $"Content id=\"{content?.ContentLink}\" name=\"{content?.Name}\" type=\"{content?.GetOriginalType()}\" is not localizable";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "content.not.localizable";
    }
}
