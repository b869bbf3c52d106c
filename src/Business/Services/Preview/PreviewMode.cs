/*
 * Preview modes, where Self is the explicit zero value and so the default.
 */
namespace Lanvodex.Translation.Core.Business.Services.Preview;

public enum PreviewMode
{
    Self = 0,
    Block,
    Page
}
