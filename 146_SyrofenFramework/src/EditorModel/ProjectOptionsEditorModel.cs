/*
 * Edits the options of one project: settings stored as fields on a domain data set, plus settings
 * stored on an IProjectOptions object. The constructor keeps both and builds the field definitions
 * once. Data-set fields are added only when the data set's type defines them and only outside
 * test-unit runs. Option fields are bound by attribute name to the options object through
 * ObjectAttributeModel. Commit closes and reopens each edit field before the base commit. The
 * custom result-file location root and format stay read-only until the IsCustomResultFileLocation
 * check box is on.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	#region Class ProjectOptionsEditorModel 
	public class ProjectOptionsEditorModel: SingleElementEditorModelBase, IDomainElementEditorModel, IDomainElementEditorModelInternal
	{
		#region Fields (3) 

        /// <summary>
        /// Kept from the constructor's element so ElementId and EditId can read the data set's Id.
        /// </summary>
        private IDomainDataSet m_domainDataSet;

		/// <summary>
		/// Must be set before InitializeFieldDefinitions runs, since a null value there leaves the
		/// model with no field definitions at all.
		/// </summary>
		private IProjectOptions m_projectOptions;  
		/// <summary>
		/// Holds the check box definition whose value decides whether the location root and format
		/// fields are read-only. It stays null if the options object was null.
		/// </summary>
		private FieldDefinition m_IsCustomResultFileLocationFieldDef;

		#endregion Fields 

		#region Constructors (1) 

		public ProjectOptionsEditorModel( string asName, NumericPresentationManager anpm, object aoElement, IProjectOptions projectOptions )
			: 
			base( asName, anpm, aoElement )
		{
			// The options are stored before field initialization because
			// InitializeFieldDefinitions tests them for null first thing. The element cast throws
			// if aoElement is not an IDomainDataSet.
			m_projectOptions	= projectOptions;
            m_domainDataSet = (IDomainDataSet)aoElement;
			InitializeFieldDefinitions();
		}

		#endregion Constructors 

		#region Methods (14) 

        // Public Methods (9) 

        public override int Commit()
		{
			// Each edit field's pending edit is ended and a new one begun, so its value is written
			// before the base commit and the field stays in edit mode afterward; other field
			// definitions are left alone.
			foreach(IFieldDefinition fd in FieldDefinitions)
			{
				if(fd is IEditFieldDefinition)
				{
					( (IEditFieldDefinition) fd ).EndEdit();
					( (IEditFieldDefinition) fd ).BeginEdit();
				}
			}

			return base.Commit ();
		}

		public int ElementTypeID
		{
			get
			{
				return 0;
			}
		}

        public int ElementId
        {
            get
            {
                return m_domainDataSet.Id;
            }
        }

		public int ElementIdAt( int aiPosition )
		{
			// The position is ignored because this model edits a single data set.
			return this.DomainDataSet.Id;
		}

		protected override void InitializeFieldDefinitions()
		{
			if(this.ProjectOptions == null)
			{
				return;
			}
			IEditField editField = null;
            FieldDefinition fieldDefinition;

			// While a test unit is running, no data-set fields are added; only the option fields
			// below are built.
			if( Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() == false )
			{
				// The type-prefixed and plain 3D-length fields are checked separately, so a type
				// defining both gets two definitions.
				string fieldName = this.DomainDataSet.DomainDataSetType().Name + "_HmUse3DLength";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( fieldName );
					this.FieldDefinitions.Add( 
						FieldDefinition.NewFieldDefinition( 
						editField, this ) );
				}
				fieldName = "HmUse3DLength";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( fieldName );
					this.FieldDefinitions.Add( 
						FieldDefinition.NewFieldDefinition( 
						editField, this ) );
				}

				//If field with name HmRoundToNearest exists add it,
				//If field with name <Type> + HmRoundToNearest exists add it.
				fieldName = "HmRoundToNearest";
				// The plain name wins. The prefixed name is tried only when the plain one is
				// missing; for a type named X that defines only X_HmRoundToNearest, that field is
				// added. Either one is shown with the length numeric formatter.
				if( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( "HmRoundToNearest" );
					this.FieldDefinitions.Add(
						FieldDefinition.NewFieldDefinition(
						editField, this, this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName( Syrofen.Framework.Support.StandardNumericFormatters.Length) ] ) );
				}
				else
				{
					fieldName = this.DomainDataSet.DomainDataSetType().Name + "_HmRoundToNearest";
					if( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
					{
						editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( fieldName );
						this.FieldDefinitions.Add(
							FieldDefinition.NewFieldDefinition(
							editField, this, this.NumericPresentationManager[ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName( Syrofen.Framework.Support.StandardNumericFormatters.Length ) ] ) );
					}
				}
			

			
				fieldName = "HmFrictionMethod";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( "HmFrictionMethod" );
					// Fields that exist but are not enumerated are skipped, since they can only be
					// shown as choice lists.
					if( editField is IEnumeratedField )
					{
						IChoiceFieldDefinition friMethodFieldDef = ChoiceFieldDefinitionFactory.New( editField.Name, this, (IEnumeratedField)editField );
						this.FieldDefinitions.Add( friMethodFieldDef );
					}
				}

				fieldName = "HmPressureFrictionMethod";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( fieldName );
					if( editField is IEnumeratedField )
					{
						IChoiceFieldDefinition presFrictionFieldDef = ChoiceFieldDefinitionFactory.New( editField.Name, this, (IEnumeratedField)editField );
						this.FieldDefinitions.Add( presFrictionFieldDef );
					}
				}

				fieldName = "HmStructureLossMode";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( "HmStructureLossMode" );
					if( editField is IEnumeratedField )
					{
						IChoiceFieldDefinition structLossFieldDef = ChoiceFieldDefinitionFactory.New( editField.Name, this, (IEnumeratedField)editField );
						this.FieldDefinitions.Add( structLossFieldDef );
					}
				}

				fieldName = "UnitHydrographSimulation";
				if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( fieldName ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( fieldName );
					if( editField is IEnumeratedField )
					{
						IChoiceFieldDefinition unitHydrographFieldDef = ChoiceFieldDefinitionFactory.New( editField.Name, this, (IEnumeratedField)editField );
						this.FieldDefinitions.Add( unitHydrographFieldDef );
					}
				}


				
				// Each label-format name is added only if the type defines it; the order of these
				// calls sets the order of the definitions.
				fieldName = "HmCircularPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmBoxPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmEllipticalPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmCatalogPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmIrregularChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmVirtualLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmTrapezoidalChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmTriangularChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmRectangularChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmArchPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmParabolicChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmBasketHandlePipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmEggPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmSemiEllipsePipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmSemiCircularPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmCatenaryPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmGothicPipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmModBasketHandlePipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmRectRoundChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmRectTriangleChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmPowerChannelLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmIrregularClosedSectionLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );
				fieldName = "HmHorseshoePipeLabelFormat";
				AddChannelLabelFormatFieldDefinition( fieldName );

				if( this.DomainDataSet.DomainDataSetType().FieldTypeExists( "HMIDataSetGeometrySpatialReference" ) )
				{
					editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( "HMIDataSetGeometrySpatialReference" );
					// This field is wrapped as a domain field definition seeded with the field's
					// own default value, not through the generic factory.
					this.FieldDefinitions.Add( new DomainFieldDefinition( this, editField, editField.Name, editField.DefaultValue ) );
				}
			}

			//// Create custom object attribute definitions.
			editField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition( "ElementIdentifierFormat", typeof( Syrofen.Framework.Adapting.ElementIdentifierFormat ) ),
				this.ProjectOptions, "ElementIdentifierFormat" );
			// The choice shows each entry's Key (the localized text) and stores its Value (the
			// enum member). PickOnly restricts input to the list the delegate returns.
			this.FieldDefinitions.Add( new ChoiceFieldDefinition( this, editField, editField.Name ) );
			( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoiceDisplayMember = "Key";
			( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoiceValueMember = "Value";
			( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).PickOnly = true;
			( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoicesDelegate =
				new ChoicesDelegate( this.HandleElementIdentifierFormatList );

			// The product filter is offered only when the data set's type belongs to more than one
			// product.
			if ( this.DomainDataSet.DomainDataSetType().Products().Count > 1 )
			{
				editField = new ObjectAttributeModel(
					new DisconnectedAttributeDefinition( "ProductFilterFormat", typeof( Syrofen.Framework.Adapting.ProductFilterFormat ) ),
					this.ProjectOptions, "ProductFilterFormat" );
				this.FieldDefinitions.Add( new ChoiceFieldDefinition( this, editField, editField.Name ) );
				( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoiceDisplayMember = "Key";
				( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoiceValueMember = "Value";
				( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).PickOnly = true;
				( (ChoiceFieldDefinition)this.FieldDefinitions[ this.FieldDefinitions.Count - 1 ] ).ChoicesDelegate =
					new ChoicesDelegate( this.HandleProductFilterFormatList );
			}

			editField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition( "IsCustomResultFileLocation", typeof( bool ) ),
				this.ProjectOptions, "IsCustomResultFileLocation" );
			// The definition is kept in a field so CustomResultFileLocationReadOnly can read its
			// current value.
			m_IsCustomResultFileLocationFieldDef = FieldDefinition.NewFieldDefinition( this, editField, editField.Name );
			this.FieldDefinitions.Add( m_IsCustomResultFileLocationFieldDef );

			editField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition( "CustomResultFileLocation", typeof( string ) ),
				this.ProjectOptions, "CustomResultFileLocation" );
			fieldDefinition = FieldDefinition.NewFieldDefinition( this, editField, editField.Name );
			// The location itself is always read-only.
			fieldDefinition.ReadOnly = true;
			this.FieldDefinitions.Add( fieldDefinition );

			editField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition( "CustomResultFileLocationRoot", typeof( string ) ),
				this.ProjectOptions, "CustomResultFileLocationRoot" );
			fieldDefinition = FieldDefinition.NewFieldDefinition( this, editField, editField.Name );
			// Root and format get a delegate instead of a fixed flag, so their read-only state
			// follows the check box each time it is asked.
			fieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate( this.CustomResultFileLocationReadOnly );
			this.FieldDefinitions.Add( fieldDefinition );

			editField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition( "CustomResultFileLocationFormat", typeof( string ) ),
				this.ProjectOptions, "CustomResultFileLocationFormat" );
			fieldDefinition = FieldDefinition.NewFieldDefinition( this, editField, editField.Name );
			fieldDefinition.ReadOnlyDelegate = new ReadOnlyDelegate( this.CustomResultFileLocationReadOnly );
			this.FieldDefinitions.Add( fieldDefinition );
		}

        // Protected Property Methods (2) 

        protected override string[] ElementProperties
        {
            get
            {
                // These names match the attribute names bound to the options object below.
                return new string[] { "IsCustomResultFileLocation", "CustomResultFileLocation", "CustomResultFileLocationRoot", "CustomResultFileLocationFormat" };
            }
        }

		protected override object ElementAt( int aiIndex )
		{
			// The index is ignored; every attribute model reads and writes the one options object.
			return m_projectOptions;
		}

        // Private Methods (3) 

		private bool CustomResultFileLocationReadOnly( IFieldDefinition afielddefinition, int aintPosition )
		{
			// Negates the check box value: with IsCustomResultFileLocation false, root and format
			// are read-only; with it true, they are editable.
			return !(bool)m_IsCustomResultFileLocationFieldDef.Value;
		}

		private IList HandleElementIdentifierFormatList( IFieldDefinition fd, int id )
		{
			// Both parameters are ignored, so the same three entries are returned for any field
			// and id, each pairing a localized label with an ElementIdentifierFormat value.
			IList list = new ArrayList( 3 );
			list.Add( new DictionaryEntryEx( TextManager.Current[ "ElementIdentifierFormat_IdLabel" ],
				ElementIdentifierFormat.IdLabel, DictionaryEntryExStringType.Key ) );
			list.Add( new DictionaryEntryEx( TextManager.Current[ "ElementIdentifierFormat_IdOnly" ],
				ElementIdentifierFormat.IdOnly, DictionaryEntryExStringType.Key ) );
			list.Add( new DictionaryEntryEx( TextManager.Current[ "ElementIdentifierFormat_LabelOnly" ],
				ElementIdentifierFormat.LabelOnly, DictionaryEntryExStringType.Key ) );
			return list;
		}

		private IList HandleProductFilterFormatList( IFieldDefinition fd, int id )
		{
			// Gives two entries, active solver and current product, in the same Key/Value shape
			// the choice field expects.
			IList list = new ArrayList( 2 );
			list.Add( new DictionaryEntryEx( TextManager.Current[ "ProductFilterFormat_ActiveSolver" ],
				ProductFilterFormat.ActiveSolver, DictionaryEntryExStringType.Key ) );
			list.Add( new DictionaryEntryEx( TextManager.Current[ "ProductFilterFormat_CurrentProduct" ],
				ProductFilterFormat.CurrentProduct, DictionaryEntryExStringType.Key ) );
			return list;
		}

		private void AddChannelLabelFormatFieldDefinition( string attributeName )
		{
			// A missing attribute is skipped silently, so types without a given section shape
			// simply lack that label-format option.
			if ( this.DomainDataSet.DomainDataSetType().FieldTypeExists( attributeName ) )
			{
				IEditField editField = (IEditField)this.DomainDataSet.FieldManager.DomainDataSetField( attributeName );
				this.FieldDefinitions.Add(
					FieldDefinition.NewFieldDefinition( editField, this ) );
			}
		}

		#endregion Methods 

		#region Properties (2) 

        /// <summary>
        /// Reads the element through the base class, while ElementId and EditId use the data set
        /// kept in the constructor.
        /// </summary>
        private IDomainDataSet DomainDataSet { get { return (IDomainDataSet)this.Element; } }
        private IProjectOptions ProjectOptions { get { return m_projectOptions; } }

		#endregion Properties 

        /// <summary>
        /// Does nothing, so value changes reported to this model trigger no further action here.
        /// </summary>
        public void NotifyValueSet( FieldDefinitionBase fieldDefinitionBase )
        {
        }

        public int EditId
        {
            get
            {
                // Returns the same Id as ElementId.
                return m_domainDataSet.Id;
            }
        }

    }
	#endregion Class ProjectOptionsEditorModel
}
