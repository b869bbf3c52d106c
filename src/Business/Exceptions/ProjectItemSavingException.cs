/*
 * Error raised when an item cannot be saved to a project; the message combines both stored values,
 * so projectId 7 and assetId "a1" give Couldn't save an item assetId="a1" to projectId="7".
 */
namespace Lanvodex.Translation.Core.Business.Exceptions
{
    public class ProjectItemSavingException : LanvodexPluginException
    {
        private readonly int projectId;
        private readonly string assetId;

        public ProjectItemSavingException(int projectId, string assetId) : base()
        {
            this.projectId = projectId;
            this.assetId = assetId;
        }

        public override string Message => $"Couldn't save an item assetId=\"{assetId}\" to projectId=\"{projectId}\"";

        public override string Key => "project.item.saving.error";
    }
}
