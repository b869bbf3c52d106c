// Stand-in for EPiServer.DataAbstraction.ContentVersion: one stored version of one language branch of a content item.
using EPiServer.Core;

namespace EPiServer.DataAbstraction
{
    public class ContentVersion
    {
        public ContentVersion(ContentReference contentLink, string name, VersionStatus status, DateTime saved, string languageBranch,
            bool isMasterLanguageBranch, bool isCommonDraft, int masterVersionId)
        {
            ContentLink = contentLink;
            Name = name;
            Status = status;
            Saved = saved;
            LanguageBranch = languageBranch;
            IsMasterLanguageBranch = isMasterLanguageBranch;
            IsCommonDraft = isCommonDraft;
            MasterVersionID = masterVersionId;
        }

        public ContentReference ContentLink { get; }
        public string Name { get; }
        public VersionStatus Status { get; }
        public DateTime Saved { get; }
        public string LanguageBranch { get; }
        public bool IsMasterLanguageBranch { get; }
        public bool IsCommonDraft { get; }
        public int MasterVersionID { get; }
    }
}
