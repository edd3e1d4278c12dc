/*
 * A feature property that wraps a field and takes its Name and label from that field, with custom
 * attributes from the base container. Equals compares names against any IFeatureProperty
 * implementation. GetHashCode uses the Field object's own hash, not the name. The public
 * constructor rejects a null field, because Name, GetHashCode and ToString all use it.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using System;
using Syrofen.Domain.DataExchange.IModel.Support;
using System.Xml.Serialization;
using Syrofen.Support.Support;

    public class FeatureProperty : CustomAttributeContainer, IFeatureProperty
    {
        /// <summary>
        /// This constructor leaves Field unset.
        /// </summary>
        private FeatureProperty()
        {
        }

        /// <summary>
        /// Construct a FeatureProperty.
        /// </summary>
        public FeatureProperty( IField field )
        {
            if( field == null )
            {
                throw new ArgumentException( "Field" );
            }

            Field = field;
        }


        #region INamable Interface Adaptors

        public string Name
        {
            get
            {
                return Field.Name;
            }
        }

        #endregion

        #region IFeatureProperty Interface Adaptors

        public IField Field { get; private set; }

        #endregion

        #region IEquatable<IFeatureProperty> Members

        public bool Equals( IFeatureProperty other )
        {
            if( other == null )
            {
                return false;
            }

            return Name == other.Name;
        }

        #endregion

        # region Overrides

        public override bool Equals(object obj)
        {
            // Unlike Feature and CustomAttribute, this accepts any IFeatureProperty implementation
            // and matches by name.
            var that = obj as IFeatureProperty;
            return that != null && this.Equals(that);
        }

        public override int GetHashCode()
        {
            // Two properties that are equal by name hash alike only if their Field objects do.
            return this.Field.GetHashCode();
        }

        public override string ToString()
        {
            return Field.Label;
        }

        #endregion
    }
}
