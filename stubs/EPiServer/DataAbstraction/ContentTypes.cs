// Stand-in for the EPiServer.DataAbstraction content-type model: ContentType, BlockType, PropertyDefinition(Type) and IContentTypeRepository.
using EPiServer.Core;

namespace EPiServer.DataAbstraction
{
    public class ContentType
    {
        public int ID { get; set; }
        public Guid GUID { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string GroupName { get; set; }
        public Type ModelType { get; set; }
        public IList<PropertyDefinition> PropertyDefinitions { get; } = new List<PropertyDefinition>();

        /// <summary>The stand-in's kind of content: Page, Block, Media, Folder, AssetFolder, CatalogNode, CatalogEntry or Custom.</summary>
        internal string Base { get; set; }
    }

    public class BlockType : ContentType { }

    public class PropertyDefinition
    {
        public string Name { get; set; }
        public string EditCaption { get; set; }
        public string HelpText { get; set; }
        public bool Required { get; set; }
        public bool LanguageSpecific { get; set; }
        public bool IsReadOnly { get; set; }
        public PropertyDefinitionType Type { get; set; }

        public PropertyDefinition CreateWritableClone() => (PropertyDefinition)MemberwiseClone();
    }

    public class PropertyDefinitionType
    {
        public string Name { get; set; }
        public PropertyDataType DataType { get; set; }
        /// <summary>The PropertyData class that content items carry for this definition.</summary>
        public Type DefinitionType { get; set; }
    }

    public class BlockPropertyDefinitionType : PropertyDefinitionType
    {
        public BlockType BlockType { get; set; }
    }

    public interface IContentTypeRepository
    {
        IEnumerable<ContentType> List();
        ContentType Load(int id);
        ContentType Load(Guid guid);
    }
}
