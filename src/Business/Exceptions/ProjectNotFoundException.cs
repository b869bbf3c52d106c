/*
 * Missing-project error built from a numeric id, so 42 gives Project id="42" was not found; it
 * also counts as a ContentNotFoundException.
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ProjectNotFoundException : ContentNotFoundException
    {
        private readonly int projectId;

        public ProjectNotFoundException(int id) : base() => projectId = id;

        public override string Message => $"Project id=\"{projectId}\" was not found";

        public override string Key => "project.not.found";
    }
}
