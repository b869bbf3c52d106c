/*
 * Lists stored versions of a content item as IContentVersion, either unfiltered or for one locale.
 */
using System.Collections.Generic;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IContentVersionRepositoryAdapter
{
    IEnumerable<IContentVersion> List(ContentReference contentReference);
    IEnumerable<IContentVersion> List(ContentReference contentReference, string locale);
}
