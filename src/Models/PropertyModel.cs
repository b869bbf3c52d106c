using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Business.Services.Serialization.Property;
using Newtonsoft.Json;

namespace Lanvodex.Translation.Core.Models;

/// <summary>
/// The converter writes every public property; Value is written under the key its deserializer reads.
/// </summary>
[JsonConverter(typeof(PropertyModelConverter))]
public class PropertyModel
{
    public PropertyModel(PropertyType propertyType)
    {
        PropertyType = propertyType;
    }

    public string Name { get; set; }

    public string Type { get; set; }

    public object Value { get; set; }

    public PropertyType PropertyType { get; }
}
