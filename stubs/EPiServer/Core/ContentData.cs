// Stand-in for EPiServer.Core.ContentData: the base of all content, holding its state and property collection, read-only once loaded until cloned.
using System.Globalization;
using EPiServer.Data.Entity;

namespace EPiServer.Core
{
    public abstract class ContentData : IContentData, IReadOnly
    {
        private PropertyDataCollection property = new();
        private string name;
        private ContentReference contentLink = ContentReference.EmptyReference, parentLink = ContentReference.EmptyReference;
        private int contentTypeId;
        private CultureInfo language;
        private IEnumerable<CultureInfo> existingLanguages = Array.Empty<CultureInfo>();
        private VersionStatus status;
        private DateTime? startPublish, stopPublish;
        private bool isPendingPublish;
        private DateTime saved;
        private bool readOnly;

        public PropertyDataCollection Property => property;

        /// <summary>Reads or writes the value of a property by name (null when there is no such property).</summary>
        public object this[string name]
        {
            get => property.Get(name)?.Value;
            set => property.Get(name).Value = value;
        }

        public string Name { get => name; set => Set(ref name, value); }
        public ContentReference ContentLink { get => contentLink; set => Set(ref contentLink, value); }
        public ContentReference ParentLink { get => parentLink; set => Set(ref parentLink, value); }
        public int ContentTypeID { get => contentTypeId; set => Set(ref contentTypeId, value); }
        public CultureInfo Language { get => language; set => Set(ref language, value); }
        public IEnumerable<CultureInfo> ExistingLanguages { get => existingLanguages; set => Set(ref existingLanguages, value); }
        public VersionStatus Status { get => status; set => Set(ref status, value); }
        public DateTime? StartPublish { get => startPublish; set => Set(ref startPublish, value); }
        public DateTime? StopPublish { get => stopPublish; set => Set(ref stopPublish, value); }
        public bool IsPendingPublish { get => isPendingPublish; set => Set(ref isPendingPublish, value); }
        public DateTime Saved { get => saved; set => Set(ref saved, value); }

        /// <summary>The stored version this instance was loaded from (0 for a new, unsaved branch).</summary>
        internal int LoadedWorkId { get; set; }

        internal void MakeReadOnly()
        {
            readOnly = true;
            property.MakeReadOnly();
        }

        object IReadOnly.CreateWritableClone() => CloneData();

        /// <summary>A writable deep copy: property values are copied, so edits never reach the loaded instance.</summary>
        protected ContentData CloneData()
        {
            var clone = (ContentData)MemberwiseClone();
            clone.readOnly = false;
            clone.property = property.CreateWritableClone();
            return clone;
        }

        protected void Set<T>(ref T field, T value)
        {
            if (readOnly)
                throw new NotSupportedException($"Content \"{name}\" ({contentLink}) is read-only; call CreateWritableClone first");
            field = value;
        }
    }
}
