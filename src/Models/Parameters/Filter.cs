using EPiServer.Core;

namespace Lanvodex.Translation.Core.Models.Parameters;

public class Filter
{
    public string Name { get; set; }

    /// <summary>
    /// 0, the default, means no filter by content type.
    /// </summary>
    public int ContentTypeId { get; set; }

    public VersionStatus? Status { get; set; }
}
