/*
 * Subclasses ContentTypeFieldModel without adding any members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business
{
    public class BuildInProperty : ContentTypeFieldModel
    {
        /// <summary>
        /// Implicitly runs the parameterless base constructor.
        /// </summary>
        public BuildInProperty()
        {
        }
    }
}
