// Stand-in for EPiServer.DataAbstraction.ContentVersion: one stored version of one language branch of a content item.
using EPiServer.Core;

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// Unlike the CMS class, this stub carries no Name or SavedBy.
    /// </summary>
    public class ContentVersion(ContentReference contentLink, VersionStatus status, DateTime saved, string languageBranch,
        bool isMasterLanguageBranch, bool isCommonDraft, int masterVersionId)
    {
        public ContentReference ContentLink { get; } = contentLink;
        public VersionStatus Status { get; } = status;
        public DateTime Saved { get; } = saved;
        public string LanguageBranch { get; } = languageBranch;
        public bool IsMasterLanguageBranch { get; } = isMasterLanguageBranch;
        public bool IsCommonDraft { get; } = isCommonDraft;
        public int MasterVersionID { get; } = masterVersionId;
    }
}
