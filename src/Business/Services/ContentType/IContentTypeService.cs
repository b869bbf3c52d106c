/*
 * Lists locales, content types of one model kind, and the fields of a content type given its
 * numeric id. Both optional flags default to false.
 */
using System.Collections.Generic;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.ContentType;

public interface IContentTypeService
{
    IEnumerable<LocaleModel> ListLocales();
    IEnumerable<ContentTypeModel> ListContentTypes(ContentModelType contentModelType, bool includeUnlocalizeable = false);
    IEnumerable<ContentTypeFieldModel> ListContentTypeFields(int id, bool showAll = false);
}
