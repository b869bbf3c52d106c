/*
 * Missing-project-item error; as a ContentNotFoundException subclass it is caught with that type,
 * and its message is rebuilt from the stored id on each read.
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ProjectItemNotFoundException : ContentNotFoundException
    {
        private readonly int itemId;

        public ProjectItemNotFoundException(int id) : base() => itemId = id;

        public override string Message => $"Project item id=\"{itemId}\" was not found";

        public override string Key => "project.item.not.found";
    }
}
