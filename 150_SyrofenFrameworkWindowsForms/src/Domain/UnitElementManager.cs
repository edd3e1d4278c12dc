/*
 * Presents the units of one Dimension as an object list with two columns, label and name. The
 * constructor stores the dimension and immediately adds one UnitElement per unit from its sorted
 * unit list. UnitElement wraps a Unit and exposes its label and name as strings. Field models for
 * those two properties are created lazily by SupportedFields or FieldMap, whichever is reached
 * first.
 */
using System;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Domain
{
    public class UnitElement
    {
        private Unit m_unit;

        public UnitElement( Unit unit )
        {
            m_unit = unit;
        }

        /// <summary>
        /// The setter discards the value, so edits never change the wrapped unit's label; UnitName
        /// behaves the same way.
        /// </summary>
        public string UnitLabel
        {
            get
            {
                return ActiveUnit.Label;
            }
            set
            {
            }
        }

        public string UnitName
        {
            get
            {
                return ActiveUnit.Name;
            }
            set
            {
            }
        }

        public Unit Unit
        {
            get
            {
                return ActiveUnit;
            }
        }

        private Unit ActiveUnit
        {
            get
            {
                return m_unit;
            }
        }
    }

    public class UnitElementManager : ObjectListManagerBase
    {
        private Dimension m_dimension;
        private FieldCollection m_fields;
        private IDictionary<string, IField> m_fieldMap;

        /// <summary>
        /// The dimension must be stored before LoadDimensionUnits reads it through ActiveDimension;
        /// a null dimension throws NullReferenceException there.
        /// </summary>
        public UnitElementManager( Dimension dimension )
        {
            m_dimension = dimension;
            LoadDimensionUnits();
        }

        public override FieldCollection SupportedFields()
        {
            if ( m_fields == null )
            {
                InitializeFields();
            }

            return m_fields;
        }

        /// <summary>
        /// Returns null for any name other than the two UnitEditorFieldNames field keys.
        /// </summary>
        public IField Field( string fieldName )
        {
            if ( FieldMap.ContainsKey( fieldName ) )
            {
                return FieldMap[ fieldName ];
            }
            else
            {
                return null;
            }
        }

        public Dimension ActiveDimension
        {
            get
            {
                return m_dimension;
            }
        }

        public override Type ElementType
        {
            get
            {
                return typeof( UnitElement );
            }
        }

        /// <summary>
        /// Accepts only a one-value array holding a Unit. Other lengths give null, and a non-Unit
        /// value fails the cast.
        /// </summary>
        protected override object NewElement( object[] aarrayArgs )
        {
            if ( aarrayArgs.Length == 1 )
            {
                return new UnitElement( (Unit) aarrayArgs[ 0 ] );
            }

            return null;
        }

        protected override void SetDefaultValues( int aiPosition )
        {
            //no op
        }

        /// <summary>
        /// Builds the label and name fields the same way. Each model names the matching UnitElement
        /// property, and the map stores the just-appended model under its field key.
        /// </summary>
        private void InitializeFields()
        {
            m_fields = new FieldCollection( 2 );
            m_fieldMap = new Dictionary<string, IField>( 2 );

            // UnitLabel
            IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
                UnitEditorFieldNames.UnitLabelFieldName, typeof( string ), string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                UnitEditorFieldNames.UnitLabelFieldName,
                string.Empty,
                string.Empty, string.Empty );

            m_fields.Add( new ObjectListAttributeModel( attributeDefinition, this, UnitEditorFieldNames.UnitLabel ) );
            m_fieldMap.Add( UnitEditorFieldNames.UnitLabelFieldName, m_fields[ m_fields.Count - 1 ] );

            // UnitName
            attributeDefinition = new DisconnectedAttributeDefinition(
                UnitEditorFieldNames.UnitNameFieldName, typeof( string ), string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                UnitEditorFieldNames.UnitNameFieldName,
                string.Empty,
                string.Empty, string.Empty );

            m_fields.Add( new ObjectListAttributeModel( attributeDefinition, this, UnitEditorFieldNames.UnitName ) );
            m_fieldMap.Add( UnitEditorFieldNames.UnitNameFieldName, m_fields[ m_fields.Count - 1 ] );
        }

        /// <summary>
        /// Adds units in the order AvailableUnitsSorted returns them, and each item must be a Unit
        /// or the cast throws InvalidCastException. An empty list leaves the manager with no
        /// elements.
        /// </summary>
        private void LoadDimensionUnits()
        {
            IList units = ActiveDimension.AvailableUnitsSorted;

            for ( int index = 0; index < units.Count; index++ )
            {
                Unit unit = (Unit) units[ index ];
                Add( new object[] { unit } );
            }
        }

        /// <summary>
        /// Lazy accessor that shares InitializeFields with SupportedFields, so both see the same
        /// field instances.
        /// </summary>
        private IDictionary<string, IField> FieldMap
        {
            get
            {
                if ( m_fieldMap == null )
                {
                    InitializeFields();
                }

                return m_fieldMap;
            }
        }
    }
}
