/*
 * Intermediate base for validation errors such as invalid parameters or refused status changes,
 * keyed "validation.error".
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ValidationException : LanvodexPluginException
    {
        public ValidationException() : base()
        {
        }

        public ValidationException(string message) : base(message)
        {
        }

        public override string Key => "validation.error";
    }
}
