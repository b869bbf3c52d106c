/*
 * Marks a model builder from any IContent to MediaModel as its own type, adding no members.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Media;

public interface IMediaContentModelBuilder : IContentServiceModelBuilder<IContent, MediaModel>
{
}
