/*
 * Validation error that carries the offending parameter's name in ParamName alongside the message,
 * keyed "parameter.invalid".
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class InvalidParameterException : ValidationException
    {
        public string ParamName { get; }

        public InvalidParameterException(string message, string paramName) : base(message)
        {
            ParamName = paramName;
        }

        public override string Key => "parameter.invalid";
    }
}
