/*
 * Read operations shared by the content services, typed by the content model they return. Content
 * is addressed by a string link plus a locale, except in one GetDetails overload that takes a
 * ContentReference with optional locale and flags. Children are returned paged, filtered and
 * sorted, and can be limited to one site. GetRoot returns a nullable root reference for a site
 * definition id.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IContentService<T> where T : ContentModel
{
    IEnumerable<T> GetChildren(string contentLink, string locale, Pagination pagination,
        Models.Parameters.Filter filterBy, Sort sortBy, Guid? siteId);
    T GetDetails(string contentLink, string locale, bool showAll, bool xhtmlEditorRender = false);
    T Get(string contentLink, string locale);
    T GetDetails(ContentReference contentReference, string locale = null, bool showAll = false, bool xhtmlEditorRender = false);
    T GetReferences(string contentLink, string locale, bool xhtmlEditorRender = false);
    IEnumerable<VersionModel> GetVersions(string contentLink, string locale, bool showAll);
    T GetLastVersion(string contentLink, string locale, bool showAll, bool xhtmlEditorRender = false);
    ContentReference? GetRoot(Guid? siteDefinitionId);
}
