/*
 * Content type summary that is set only through the constructor and cannot change later; Image may
 * be null.
 */
namespace Lanvodex.Translation.Core.Models;

public class ContentTypeModel
{
    public ContentTypeModel(string type, string name, int id, string? image)
    {
        Type = type;
        Name = name;
        Id = id;
        Image = image;
    }

    public string Type { get; }

    public string Name { get; }

    public int Id { get; }

    public string? Image { get; }
}
