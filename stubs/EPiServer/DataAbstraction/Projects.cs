// Stand-in for EPiServer.DataAbstraction projects: Project, ProjectItem, ProjectStatus and an in-memory ProjectRepository over the content store.
using System.Globalization;
using EPiServer.Core;
using EPiServer.StandIn;

namespace EPiServer.DataAbstraction
{
    public enum ProjectStatus { New, Active, Published, Archived }

    public class Project
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public ProjectStatus Status { get; set; }
        public DateTime Created { get; set; }
    }

    public class ProjectItem
    {
        public ProjectItem(int projectID, IContent content)
            : this(projectID, content.ContentLink, (content as ILocale)?.Language ?? CultureInfo.InvariantCulture, "default") { }

        public ProjectItem(int projectID, ContentReference contentLink, CultureInfo language, string category)
        {
            ProjectID = projectID;
            ContentLink = contentLink;
            Language = language;
            Category = category;
        }

        public int ID { get; internal set; }
        public int ProjectID { get; }
        public ContentReference ContentLink { get; set; }
        public CultureInfo Language { get; }
        public string Category { get; }

        public ProjectItem CreateWritableClone() => (ProjectItem)MemberwiseClone();
    }

    public class ProjectRepository
    {
        private readonly ContentStore store;

        public ProjectRepository(ContentStore store) => this.store = store;

        public virtual Project Get(int id)
        {
            lock (store.Sync)
                return store.Projects.FirstOrDefault(p => p.ID == id);
        }

        public virtual IEnumerable<Project> List()
        {
            lock (store.Sync)
                return store.Projects.ToList();
        }

        public virtual IEnumerable<ProjectItem> ListItems(int projectId) => Items(i => i.ProjectID == projectId);

        /// <summary>The items whose content link equals one of the given links exactly (version included).</summary>
        public virtual IEnumerable<ProjectItem> GetItems(IEnumerable<ContentReference> contentReferences)
        {
            var links = contentReferences.ToHashSet();
            return Items(i => links.Contains(i.ContentLink));
        }

        /// <summary>Inserts items without an ID (assigning one) and replaces those with one.</summary>
        public virtual void SaveItems(IEnumerable<ProjectItem> projectItems)
        {
            lock (store.Sync)
                foreach (var item in projectItems)
                {
                    if (item.ID == 0)
                        item.ID = store.ProjectItems.Select(i => i.ID).DefaultIfEmpty().Max() + 1;
                    store.ProjectItems.RemoveAll(i => i.ID == item.ID);
                    store.ProjectItems.Add(item.CreateWritableClone());
                }
        }

        private List<ProjectItem> Items(Func<ProjectItem, bool> predicate)
        {
            lock (store.Sync)
                return store.ProjectItems.Where(predicate).Select(i => i.CreateWritableClone()).ToList();
        }
    }
}
