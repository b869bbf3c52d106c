// Stand-in for EPiServer.DataAbstraction soft links: SoftLink, ReferenceType and IContentSoftLinkRepository.
using EPiServer.Core;

namespace EPiServer.DataAbstraction
{
    public enum ReferenceType { PageLinkReference, ImageReference }

    public class SoftLink
    {
        public ReferenceType SoftLinkType { get; set; }
        public ContentReference OwnerContentLink { get; set; }
    }

    public interface IContentSoftLinkRepository
    {
        /// <summary>The links owned by the content, or with <paramref name="reversed"/> the links that point at it.</summary>
        IList<SoftLink> Load(ContentReference contentLink, bool reversed);
    }
}
