/*
 * Helpers for nested block lists: one recognises IList types of blocks, and the other guesses the
 * content type id for a block type from the names of the listed content types.
 */
using System;
using System.Linq;
using Lanvodex.Translation.Core.Business.Services.ContentType;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    public static class NestedBlockListHelper
    {
        /// <summary>
        /// Matches only the exact IList&lt;T&gt; definition with a BlockData-derived T, so
        /// List&lt;T&gt; or IEnumerable&lt;T&gt; return false.
        /// </summary>
        public static bool IsGenericListOfBlockData(Type type)
        {
            return type.IsGenericType
                   && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>)
                   && type.GenericTypeArguments.Length == 1
                   && typeof(EPiServer.Core.BlockData).IsAssignableFrom(type.GenericTypeArguments[0]);
        }

        public static int? ExtractContentTypeId(IContentTypeService contentTypeService,
            ContentModelType contentModelType, Type blockType)
        {
            // Keeps the content types whose name occurs in the block's full type name, ignoring
            // case, and takes the longest name. For "Site.Blocks.TeaserBlock", candidates "Block"
            // and "TeaserBlock" both match, and "TeaserBlock" (11 characters) wins. No match gives
            // null.
            return contentTypeService.ListContentTypes(contentModelType, true)
                .Where(contentType => blockType.FullName.Contains(contentType.Name, StringComparison.InvariantCultureIgnoreCase))
                .OrderByDescending(contentType => contentType.Name.Length)
                .Select(contentType => (int?)contentType.Id)
                .FirstOrDefault();
        }
    }
}
