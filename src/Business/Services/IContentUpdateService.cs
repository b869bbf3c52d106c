/*
 * Writes content back in one of three ways: copying it into another locale from a model, updating
 * existing content, or changing its status with a save action. Each operation returns the
 * resulting content reference.
 */
using EPiServer.Core;
using EPiServer.DataAccess;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IContentUpdateService
{
    ContentReference CreateLanguageCopy(string contentLink, string localeFrom, string localeTo, ContentModel model,
        bool xhtmlEditorRender = false);
    ContentReference Update(string contentLink, ContentModel model, bool xhtmlEditorRender = false);
    ContentReference SetStatus(string contentLink, SaveAction action);
}
