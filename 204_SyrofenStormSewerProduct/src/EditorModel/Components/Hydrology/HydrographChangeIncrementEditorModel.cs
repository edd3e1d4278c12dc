/*
 * Holds the editor model for one element given by id, with a fixed element type passed to the base
 * class and no domain project argument. It has three unitized fields: new start time, new
 * increment and new end time. Edit is allowed but New and Remove are turned off, so the model only
 * changes values on the element it was built for.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydrology
{
	public class HydrographChangeIncrementEditorModel : StormSewerProductComponentElementEditorModelBase
	{
		public HydrographChangeIncrementEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel): base("HydrographChangeIncrementEditorModel", 113, manager, npm, channel, undomanager, aapplicationmodel)
		{
			// The id is added to ElementIds before InitializePosition is called.
			ElementIds.Add(id);
			InitializePosition();			
		}

		#region Properties
		/// <summary>
		/// With New and Remove reporting false, a bound grid can only edit these values and cannot
		/// create or delete elements.
		/// </summary>
		public override bool AllowNew
		{
			get { return false; }
		}
		
		public override bool AllowEdit
		{
			get { return true; }
		}
		
		public override bool AllowRemove
		{
			get { return false; }
		}
		#endregion
		#region Initialization
		protected override void InitializeElementIds()
		{
			// Gives the constructor a fresh, empty collection to add its single id to.
			base.ElementIds = new HmIDCollection();
		}
	
		protected override void InitializeFieldDefinitions()
		{
			// Each field's numeric formatter comes from its field type's formatter name, and the
			// edit field's default seeds the value. The definitions are added in start, increment,
			// end order.
			IField f = null;
			f = SupportElementField( "Hydrographs_NewStartTime" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField) f).DefaultValue, NumericPresentationManager[((IDomainField)f).FieldType.NumericFormatterName]));
			f = SupportElementField( "Hydrographs_NewIncrement" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField) f).DefaultValue, NumericPresentationManager[((IDomainField)f).FieldType.NumericFormatterName]));

			f = SupportElementField( "Hydrographs_NewEndTime" );
			this.FieldDefinitions.Add( new UnitizedDomainFieldDefinition(this, f, f.Name, ((IEditField) f).DefaultValue, NumericPresentationManager[((IDomainField)f).FieldType.NumericFormatterName]));
		}
		
		#endregion
	}
	

}
