/*
 * Service contract for building a TreeContentModel from IContent, adding nothing to the generic
 * builder interface it extends.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Media
{
    public interface IMediaContentMergeModelBuilder : IContentServiceModelBuilder<IContent, TreeContentModel>
    {
    }
}
