/*
 * Maps a CLR type to its content model kind, and a kind back to a predicate over types.
 */
using System;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IContentModelTypeService
{
    ContentModelType GetContentModelType(Type type);
    Func<Type, bool> GetContentTypeFilter(ContentModelType contentModelType);
}
