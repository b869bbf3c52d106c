// Stand-in for EPiServer.Core.ContentReference: a content id with an optional version (WorkID), written "12" or "12_345".
using System.Globalization;
using EPiServer.Web;

namespace EPiServer.Core
{
    public class ContentReference
    {
        public static readonly ContentReference EmptyReference = new(0);

        public ContentReference(int id) : this(id, 0) { }
        public ContentReference(int id, int workId)
        {
            ID = id;
            WorkID = workId;
        }

        public int ID { get; }
        public int WorkID { get; }

        public static ContentReference RootPage => SiteDefinition.Current?.RootPage ?? EmptyReference;
        public static ContentReference WasteBasket => SiteDefinition.Current?.WasteBasket ?? EmptyReference;
        public static ContentReference GlobalBlockFolder => SiteDefinition.Current?.GlobalAssetsRoot ?? EmptyReference;

        public static ContentReference Parse(string s) =>
            TryParse(s, out var r) ? r : throw new FormatException($"\"{s}\" is not a content reference");

        public static bool TryParse(string s, out ContentReference r)
        {
            r = null;
            var parts = s?.Trim().Split('_');
            // Only "id" or "id_workId" parse here; EPiServer's ContentReference also accepts a
            // third, provider-name part, which this stub rejects.
            if (parts == null || parts.Length > 2 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
                return false;
            var workId = 0;
            if (parts.Length == 2 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out workId))
                return false;
            r = new ContentReference(id, workId);
            return true;
        }

        public static bool IsNullOrEmpty(ContentReference r) => r is null || (r.ID == 0 && r.WorkID == 0);

        public ContentReference ToReferenceWithoutVersion() => WorkID == 0 ? this : new ContentReference(ID);

        public static bool operator ==(ContentReference a, ContentReference b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ContentReference a, ContentReference b) => !(a == b);
        public override bool Equals(object o) => o is ContentReference r && ID == r.ID && WorkID == r.WorkID;
        public override int GetHashCode() => HashCode.Combine(ID, WorkID);

        public override string ToString() => WorkID > 0 ? $"{ID}_{WorkID}" : ID.ToString(CultureInfo.InvariantCulture);
    }
}
