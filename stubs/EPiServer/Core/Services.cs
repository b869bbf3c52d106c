// Stand-in for the EPiServer.Core services IContentVersionRepository, ContentAssetHelper and ContentRootService.
using EPiServer.DataAbstraction;
using EPiServer.StandIn;

namespace EPiServer.Core
{
    public interface IContentVersionRepository
    {
        IEnumerable<ContentVersion> List(ContentReference contentLink);
        IEnumerable<ContentVersion> List(ContentReference contentLink, string languageBranch);
        ContentVersion LoadCommonDraft(ContentReference contentLink, string languageBranch);
        void SetCommonDraft(ContentReference contentLink);
    }

    public class ContentAssetHelper
    {
        private readonly ContentStore store;

        public ContentAssetHelper(ContentStore store) => this.store = store;

        /// <summary>The asset folder owned by the content, or null when it has none.</summary>
        public virtual ContentAssetFolder GetAssetFolder(ContentReference contentLink) => store.GetAssetFolder(contentLink);
    }

    public class ContentRootService
    {
        private readonly ContentStore store;

        public ContentRootService(ContentStore store) => this.store = store;

        /// <summary>The registered content roots: the root page, wastebasket, asset roots and custom roots.</summary>
        public virtual IEnumerable<ContentReference> List() => store.ContentRoots();
    }
}
