using System;
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;
using Newtonsoft.Json;

namespace Lanvodex.Translation.Core.Business
{
    /// <summary>
    /// A field that is no content property (such as the content name): read and written through the delegates.
    /// </summary>
    public class SyntheticProperty : ContentTypeFieldModel
    {
        [JsonIgnore]
        public Func<IContent, object> GetValueFunc { get; set; }

        /// <summary>
        /// Arguments: the content to write, the value, the default-language content.
        /// </summary>
        [JsonIgnore]
        public Action<IContent, object, IContent> SetValueFunc { get; set; }
    }
}
