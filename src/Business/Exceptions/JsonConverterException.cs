/*
 * Error for malformed JSON model data, always constructed with a message and keyed
 * "json.model.wrong.data".
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class JsonConverterException : LanvodexPluginException
    {
        public JsonConverterException(string message) : base(message)
        {
        }

        public override string Key => "json.model.wrong.data";
    }
}
