/*
 * A named feature that carries its own custom attributes, inherited from the container, plus a
 * list of properties that each carry attributes too. Identity is Name only: Equals and GetHashCode
 * compare and hash it. Label and ToString look up display text for that name through
 * TextManager.Current on each call. CustomAttributesHelper changes the property list in place.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using System;
using System.Collections.Generic;
using Syrofen.Domain.DataExchange.IModel.Support;
using System.Xml.Serialization;
using Syrofen.Support.Support;

    public class Feature : CustomAttributeContainer, IFeature
    {
        public Feature( string name)
        {
            // The list is created before the name check, so it exists even on the throwing path
            // and is never null on a built object.
            this.Properties = new List<IFeatureProperty>();
            // A null name is rejected so that name-based equality and hashing stay valid.
            if (name == null)
            {
                throw new ArgumentException("Name");
            }
            Name = name;
        }

        public bool PropertiesSpecified
        {
            get
            {
                return this.Properties.Count > 0;
            }
        }

        /// <summary>
        /// The constructor doesn't set this, so it stays null until assigned.
        /// </summary>
        public IListManager FlexTableProperties { get; set; }

        #region INamable Interface Adaptors

        public string Name { get; private set; }

        public string Label { get { return TextManager.Current[Name]; } }

        #endregion

        #region IFeature Interface Adaptors

        public List<IFeatureProperty> Properties { get; private set; }

        #endregion

        #region IEquatable<IFeature> Members

        public bool Equals( IFeature other )
        {
            if( other == null )
            {
                return false;
            }
            return Name == other.Name;
        }

        #endregion

        #region Overrides

        public override bool Equals( object obj )
        {
            // Only Feature instances can match here.
            var that = obj as Feature;
            return that != null && Equals( that );
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }

        #endregion
    }
}
