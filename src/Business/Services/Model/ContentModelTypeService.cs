/*
 * Maps CLR types to content model categories and builds a type predicate for each category. The
 * constructor only captures a lazy table of base types, so the catalog provider is called on first
 * use rather than at construction, and at most once per instance. GetContentModelType and
 * GetContentTypeFilter read that same table. A type that a non-Custom filter accepts classifies as
 * that category unless it also fits an earlier base type in the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model
{
	[ServiceConfiguration(typeof(IContentModelTypeService), Lifecycle = ServiceInstanceScope.Transient)]
	public class ContentModelTypeService : IContentModelTypeService
	{
		private static readonly ILogger logger = LogManager.GetLogger();
		/// <summary>
		/// Category-to-base-type table: Page, Block, Folder and Media are always present, and
		/// Catalog is present only when the provider returns a base type.
		/// </summary>
		private readonly Lazy<IDictionary<ContentModelType, Type>> contentTypes;

		public ContentModelTypeService(ICatalogAssemblyProvider catalogAssemblyProvider)
		{
			this.contentTypes = new Lazy<IDictionary<ContentModelType, Type>>(() =>
			{
				var contentTypes = new Dictionary<ContentModelType, Type>
				{
					{ ContentModelType.Page, typeof(PageData) },
					{ ContentModelType.Block, typeof(BlockData) },
					{ ContentModelType.Folder, typeof(ContentFolder) },
					{ ContentModelType.Media, typeof(MediaData) }
				};

				var catalogModelType = catalogAssemblyProvider.GetCatalogBaseType();
				// Without a catalog base type the Catalog key is absent, so classification never
				// yields Catalog and the Catalog filter rejects every type.
				if (catalogModelType != null)
				{
					contentTypes.Add(ContentModelType.Catalog, catalogModelType);
				}

				return contentTypes;
			});
		}

		public ContentModelType GetContentModelType(Type type)
		{
			// Dictionary order decides ties, so a type matching several base types gets the first
			// hit; no hit yields the default key, Undefined.
			var modelType = this.contentTypes.Value.FirstOrDefault(x => x.Value.IsAssignableFrom(type)).Key;
			// A null type fits no base type and none of these interfaces, so it ends as Undefined
			// and is logged with an empty name.
			if (modelType == ContentModelType.Undefined && typeof(IContent).IsAssignableFrom(type) && typeof(ILocalizable).IsAssignableFrom(type) && typeof(IVersionable).IsAssignableFrom(type))
			{
				modelType = ContentModelType.Custom;
			}

			if (modelType == ContentModelType.Undefined)
			{
				logger.Error("Couldn't find content model type for type=\"" + type?.FullName + "\"");
			}

			return modelType;
		}

		public Func<Type, bool> GetContentTypeFilter(ContentModelType contentModelType)
		{
			// An Undefined category gets a predicate that always rejects, without consulting the
			// table.
			if (contentModelType == ContentModelType.Undefined)
			{
				return _ => false;
			}

			return modelType =>
			{
				// Custom matches only types that fit none of the known bases, mirroring the
				// classification above; Undefined never matches.
				return (contentModelType != ContentModelType.Custom &&
						this.contentTypes.Value.TryGetValue(contentModelType, out var type) &&
						type.IsAssignableFrom(modelType))
					   || (contentModelType == ContentModelType.Custom &&
						   !this.contentTypes.Value.Values.Any(type => type.IsAssignableFrom(modelType)) &&
						   typeof(IContent).IsAssignableFrom(modelType) && typeof(ILocalizable).IsAssignableFrom(modelType) &&
						   typeof(IVersionable).IsAssignableFrom(modelType));
			};
		}
	}
}
