/*
 * Describes one link (type, text, href, target, title and extra attributes) and gives it value
 * equality. The string fields compare case-insensitively under the invariant culture, and the
 * attribute dictionaries compare as sets of key-value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties
{
    public class LinkItemModel
    {
        public virtual string Type
        {
            get;
            set;
        }

        public virtual string Text
        {
            get;
            set;
        }

        public virtual string Href
        {
            get;
            set;
        }

        public virtual string Target
        {
            get;
            set;
        }

        public virtual string Title
        {
            get;
            set;
        }

        public virtual Dictionary<string, string> Attributes
        {
            get;
            set;
        }

        /// <summary>
        /// A null argument, or an object that is not a LinkItemModel, is never equal; the same
        /// instance always is.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as LinkItemModel;
            if (other == null)
            {
                return false;
            }

            return
                string.Equals(Type, other.Type, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Text, other.Text, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Href, other.Href, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Target, other.Target, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Title, other.Title, StringComparison.InvariantCultureIgnoreCase)
                && ((Attributes == null && other.Attributes == null)
                    || (Attributes != null && other.Attributes != null
                        && Attributes.Count == other.Attributes.Count
                        && !Attributes.Except(other.Attributes).Any()));
        }

        /// <summary>
        /// Uses the same case-insensitive comparer as Equals, so models that are equal hash alike.
        /// Attributes add only their count, which equal models always share. Because XOR ignores
        /// order, swapping values between fields gives the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            var comparer = StringComparer.InvariantCultureIgnoreCase;
            return
                (Type == null ? 0 : comparer.GetHashCode(Type))
                ^ (Text == null ? 0 : comparer.GetHashCode(Text))
                ^ (Href == null ? 0 : comparer.GetHashCode(Href))
                ^ (Target == null ? 0 : comparer.GetHashCode(Target))
                ^ (Title == null ? 0 : comparer.GetHashCode(Title))
                ^ (Attributes == null ? 0 : Attributes.Count);
        }
    }
}
