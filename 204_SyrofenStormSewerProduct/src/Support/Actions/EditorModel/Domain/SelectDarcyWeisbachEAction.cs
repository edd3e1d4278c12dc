/*
 * Provides a unitized domain field definition for a roughness height, with an "edit" command that
 * picks a material from the engineering libraries and writes its roughness height into the field.
 * When the command runs and a reference is chosen, it commits pending edits and copies the
 * material label into the Physical_Material field if that field exists. It then reads the
 * roughness height in the field's display unit, stores it, and commits again. An enabled test
 * allows the command only for storm and catchment elements and for conduits whose type is a pipe.
 */
using System;
using System.Linq;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
	public class SelectDarcyWeisbachEAction : SelectRoughnessValueActionBase
	{
		//============================================================================================================
		/// <summary>Initializes a new instance of the <see cref="SelectDarcyWeisbachEAction"/> class.</summary>
		/// <param name="queryApplicationState">State of the query application.</param>
		//============================================================================================================
		public SelectDarcyWeisbachEAction( IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field ) :
			base( queryApplicationState, editorModel, field )
		{
		}

		#region overrides

		//============================================================================================================
		/// <param name="queryApplicationState">State of the query application.</param>
		//============================================================================================================
		protected override IDomainFieldDefinition ExecuteImpl( IQueryApplicationState queryApplicationState )
		{
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

			// Values are formatted with the project's numeric presenter, chosen by the field
			// type's formatter name, so a current project must be available here.
			UnitizedDomainFieldDefinition fd = new UnitizedDomainFieldDefinition( DomainEditorModel, DomainField, DomainField.Name, 
				(DomainField as IEditField).DefaultValue, project.NumericPresentationManager[DomainField.FieldType.NumericFormatterName] );
			fd.ExtraEditCommands.Add( new CommandItem( TextManager.Current["edit"], new SimpleCommand( () =>
				{
					// SelectRoughness comes from the base class, and a null result leaves the
					// element untouched.
					IEngineeringReference reference = SelectRoughness( queryApplicationState );
					if( reference != null )
					{
						// Explicitly commit.
						DomainEditorModel.Commit();

						IField label = reference.EngineeringReferenceField( "Label" );
						// Update Roughness field...
						IBindingFieldDefinition roughnessFieldDef = DomainEditorModel.FieldDefinitionNamed( "Physical_Material" ) as IBindingFieldDefinition;
						if( roughnessFieldDef != null )
						{
							// The label is read for the selected entry's Id; if the editor model
							// has no Physical_Material binding field, this step is skipped.
							roughnessFieldDef.Value = label.GetValue( reference.Id );
						}
						IUnitizedField materialLibraryField = reference.EngineeringReferenceField( "MaterialLibraryRoughnessHeight" ) as IUnitizedField;
						// Setting the working unit to the field's display unit makes
						// GetDoubleValue return the height already in that unit, so the stored
						// number needs no further conversion.
						materialLibraryField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor( fd.DisplayUnit );
						double value = materialLibraryField.GetDoubleValue( reference.Id );
						UnitizedDomainFieldDefinition ufd = DomainEditorModel.FieldDefinitionNamed( fd.Name ) as UnitizedDomainFieldDefinition;
						ufd.Value = value;

						// Explicitly commit.
						DomainEditorModel.Commit();
						
					}
				} ) ) );
			// Only enable for storm and conduits.
			(fd.ExtraEditCommands[0] as CommandItem).EnabledDelegate = new SimpleBooleanDelegate( () =>
				{
					// The command is disabled when there is no editor model or when the current
					// position lies outside 0 to Count - 1, for example -1 when no row is
					// selected.
					bool before8Behavior = false;
					if( DomainEditorModel == null )
					{
						return before8Behavior;
					}

					if( (DomainEditorModel.Position > -1) && (DomainEditorModel.Position < DomainEditorModel.Count))
					{
						DomainElementType type = (DomainElementType)DomainEditorModel.ElementTypeID;

						switch( type )
						{
							// A conduit qualifies only when its ConduitType field exists and
							// equals ConduitPipe; any other conduit type leaves the command
							// disabled.
							case DomainElementType.ConduitElementManager:
								IBindingFieldDefinition conduitTypeFd = null;
								conduitTypeFd = DomainEditorModel.FieldDefinitionNamed( "ConduitType" ) as IBindingFieldDefinition;
								if( conduitTypeFd != null && (ConduitTypeEnum)conduitTypeFd.Value == ConduitTypeEnum.ConduitPipe )
								{
									before8Behavior = true;
								}
								break;
							// Storm and catchment element managers are always enabled, and every
							// element type not listed here falls through to false.
							case DomainElementType.Storm:
							case DomainElementType.CatchmentElementManager:
								before8Behavior = true;
								break;
						}
					}
					return before8Behavior;
				} );


			return fd;
		}


		#endregion
	}
}
