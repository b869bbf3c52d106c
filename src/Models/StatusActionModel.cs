using EPiServer.DataAccess;

namespace Lanvodex.Translation.Core.Models;

public class StatusActionModel
{
    public SaveAction? Action { get; set; }
}
