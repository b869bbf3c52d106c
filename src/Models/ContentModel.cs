using System.Collections.Generic;
using Lanvodex.Translation.Core.Business.Services.Serialization;

namespace Lanvodex.Translation.Core.Models;

/// <summary>
/// ContentModelType is computed by each concrete model, because deserialized models run no constructor.
/// </summary>
public abstract class ContentModel
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Type { get; set; }

    [JsonExtensionPropertySetData]
    public IDictionary<string, PropertyModel> Properties { get; set; }

    public abstract ContentModelType ContentModelType { get; }
}
