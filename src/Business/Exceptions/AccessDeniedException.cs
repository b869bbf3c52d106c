/*
 * Refused-access error reported under the key "access.denied"; apart from the key it behaves like
 * the plugin base exception.
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class AccessDeniedException : LanvodexPluginException
    {
        public AccessDeniedException() : base()
        {
        }

        public AccessDeniedException(string message) : base(message)
        {
        }

        public override string Key => "access.denied";
    }
}
