/*
 * Holds the editor model for one element, identified by the id passed to the constructor. It sets
 * up two fields: a numeric increment shown through its unit formatter, and a collection of
 * hydrograph rows edited through its own table editor model. The constructor adds the id only
 * after the base constructor has run, then sets up the position.
 */
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydrology
{
	/// <summary>
	/// Summary description for ConstructHydrographEditorModel.
	/// </summary>
	public class ConstructHydrographEditorModel : StormSewerProductComponentElementEditorModelBase
	{
		public ConstructHydrographEditorModel(int id, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project) : base("ConstructHydrographEditorModel", elementTypeID, manager, npm, channel,undomanager, aapplicationmodel, project)
		{
			// The passed id becomes the element this model edits, and it is in ElementIds before
			// InitializePosition is called.
			ElementIds.Add(id);
			InitializePosition();
		}
		protected override void InitializeFieldDefinitions()
		{
			IField f = SupportElementField( "Hydrographs_NewIncrement");
			// The numeric formatter is found by the field type's formatter name, so the value is
			// shown in that field's units and format. The edit field's default value seeds the
			// definition.
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField) f).DefaultValue, NumericPresentationManager[((IDomainField)f).FieldType.NumericFormatterName]));
			
			f = SupportElementField( "ConstructHydrographCollection");
			// The collection field is given a table editor model type, which the definition uses
			// to edit the collection's rows.
			FieldDefinitions.Add( new CollectionDomainFieldDefinition(f.Name, typeof (ConstructHydrographCollectionTableEditorModel), this, NumericPresentationManager, f, f.Name, ((IEditField) f).DefaultValue));
		}

		protected override void InitializeElementIds()
		{
			// Replaces ElementIds with a fresh, empty collection; the constructor's Add needs it
			// to be non-null.
			ElementIds = new HmIDCollection();
		}
	}
}
