/*
 * Sort direction: ASC for ascending order, DESC for descending order.
 */
namespace Lanvodex.Translation.Core.Business.Services;

public enum OrderDirection
{
    ASC,
    DESC
}
