// Stand-in for EPiServer.Core.ContentReference: a content id with an optional version (WorkID) and provider, written "12", "12_345" or "12_345_Provider".
using System.Globalization;
using EPiServer.Web;

namespace EPiServer.Core
{
    public class ContentReference : IComparable<ContentReference>
    {
        public static readonly ContentReference EmptyReference = new(0);

        public ContentReference(int id) : this(id, 0, null) { }
        public ContentReference(int id, int workId) : this(id, workId, null) { }
        public ContentReference(int id, int workId, string providerName)
        {
            ID = id;
            WorkID = workId;
            ProviderName = string.IsNullOrEmpty(providerName) ? null : providerName;
        }

        public int ID { get; }
        public int WorkID { get; }
        public string ProviderName { get; }

        public static ContentReference RootPage => SiteDefinition.Current?.RootPage ?? EmptyReference;
        public static ContentReference StartPage => SiteDefinition.Current?.StartPage ?? EmptyReference;
        public static ContentReference WasteBasket => SiteDefinition.Current?.WasteBasket ?? EmptyReference;
        public static ContentReference GlobalBlockFolder => SiteDefinition.Current?.GlobalAssetsRoot ?? EmptyReference;

        public static ContentReference Parse(string s) =>
            TryParse(s, out var r) ? r : throw new FormatException($"\"{s}\" is not a content reference");

        public static bool TryParse(string s, out ContentReference r)
        {
            r = null;
            var parts = s?.Trim().Split('_');
            if (parts == null || parts.Length > 3 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
                return false;
            var workId = 0;
            if (parts.Length > 1 && parts[1].Length > 0 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out workId))
                return false;
            r = new ContentReference(id, workId, parts.Length > 2 ? parts[2] : null);
            return true;
        }

        public static bool IsNullOrEmpty(ContentReference r) => r is null || (r.ID == 0 && r.WorkID == 0 && r.ProviderName == null);

        public ContentReference ToReferenceWithoutVersion() => WorkID == 0 ? this : new ContentReference(ID, 0, ProviderName);

        public bool CompareToIgnoreWorkID(ContentReference other) =>
            other is not null && ID == other.ID && string.Equals(ProviderName, other.ProviderName, StringComparison.OrdinalIgnoreCase);

        public static bool operator ==(ContentReference a, ContentReference b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ContentReference a, ContentReference b) => !(a == b);
        public override bool Equals(object o) => o is ContentReference r && CompareToIgnoreWorkID(r) && WorkID == r.WorkID;
        public override int GetHashCode() => HashCode.Combine(ID, WorkID, ProviderName?.ToLowerInvariant());
        public int CompareTo(ContentReference other) => other is null ? 1 : ID != other.ID ? ID.CompareTo(other.ID) : WorkID.CompareTo(other.WorkID);

        public override string ToString() =>
            ProviderName != null ? $"{ID}_{(WorkID > 0 ? WorkID.ToString(CultureInfo.InvariantCulture) : "")}_{ProviderName}"
            : WorkID > 0 ? $"{ID}_{WorkID}" : ID.ToString(CultureInfo.InvariantCulture);
    }
}
