/*
 * Marks a model builder from IContent to CustomTypeModel as its own type; CustomTypeModel derives
 * from TreeContentModel.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Custom;

public interface ICustomContentModelBuilder : IContentServiceModelBuilder<IContent, CustomTypeModel>
{
}
