/*
 * Error for content whose type is not accepted; like the other content errors it tolerates null
 * content, rendering empty id, name and type in the message.
 */
using EPiServer;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class WrongContentTypeException : LanvodexPluginException
    {
        private readonly string message;

        public WrongContentTypeException(IContent content) : base()
        {
            message = $"Content id=\"{content?.ContentLink}\" name=\"{content?.Name}\" type=\"{content?.GetOriginalType()}\" has wrong content type.";
        }

        public override string Message => message ?? base.Message;

        public override string Key => "wrong.content.type";
    }
}
