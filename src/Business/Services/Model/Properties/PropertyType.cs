/*
 * Kinds of property value that a property model builder reports; Unknown is the zero default.
 */
namespace Lanvodex.Translation.Core.Business.Services.Model.Properties;

public enum PropertyType
{
    Unknown,
    String,
    StringArray,
    XhtmlString,
    Reference,
    ReferenceList,
    ContentArea,
    LinkItemCollection,
    NestedContent,
    Boolean,
    Number,
    FloatNumber,
    Date,
    Json
}
