/*
 * Joins building a property model with applying one back, in a single builder type.
 */
namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IUpdateablePropertyModelBuilder : IPropertyModelBuilder, IPropertyModelApplier
{
}
