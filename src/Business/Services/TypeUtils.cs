/*
 * Returns the first type on toCheck's base-class chain whose generic definition (or the type
 * itself, if not generic) equals generic. For example, a class deriving from List<string> checked
 * against List<> gives List<string>. Null input, or reaching object, gives null.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services
{
    public static class TypeUtils
    {
        public static Type GetSubclassOfRawGeneric(Type generic, Type toCheck)
        {
            while (generic != null && toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    return toCheck;
                }
                toCheck = toCheck.BaseType;
            }

            return null;
        }
    }
}
