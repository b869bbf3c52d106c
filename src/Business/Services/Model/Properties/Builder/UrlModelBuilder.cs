/*
 * Handles the URL-related built-in properties listed by name. Build exports their web string, and
 * Apply turns imported values into URL segments through the segment generator.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.Web;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class UrlModelBuilder : IUpdateablePropertyModelBuilder
    {
        private readonly IUrlSegmentGenerator urlSegmentGenerator;

        /// <summary>
        /// These exact property names are checked by Matches. The default HashSet string comparer
        /// is ordinal, so the check is case-sensitive.
        /// </summary>
        private static readonly ISet<string> propertyNames = new HashSet<string>
        {
            "PageExternalURL",
            "PageURLSegment",
            "RouteSegment"
        };

        public UrlModelBuilder(IUrlSegmentGenerator urlSegmentGenerator)
        {
            this.urlSegmentGenerator = urlSegmentGenerator;
        }

        /// <summary>
        /// Selection uses the property name plus a String or LongString data type; the definition
        /// type is ignored.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            (propertyDataType == PropertyDataType.String || propertyDataType == PropertyDataType.LongString) &&
            propertyNames.Contains(propertyName);

        public object Apply(PropertyModel model, Type valueType)
        {
            if (model?.Value == null)
            {
                return null;
            }

            // The imported text is not stored as given. It goes through
            // IUrlSegmentGenerator.Create, so the result is whatever segment that produces.
            return urlSegmentGenerator.Create(model.Value.ToString());
        }

        public PropertyModel Build(PropertyData propertyData)
        {
            // Export uses ToWebString, and empty or whitespace output becomes null.
            var value = propertyData.ToWebString();
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = string.IsNullOrWhiteSpace(value) ? null : value,
            };
        }

        public PropertyType GetPropertyType() => PropertyType.String;
    }
}
