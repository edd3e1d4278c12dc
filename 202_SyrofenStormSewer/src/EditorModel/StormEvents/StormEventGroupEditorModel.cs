/*
 * Editor model for a single storm event group. It holds at most one element ID and exposes only
 * the Notes field, shown in one column.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class StormEventGroupEditorModel : GraphicalSupportElementEditorModelBase
	{
		public StormEventGroupEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
		}

		public override void UpdateElementID(int id)
		{
			// Only exactly -1 counts as no selection. Other negative ids, such as -2, are stored
			// like valid ids and do raise the reset event.
			if (id == -1 )
			{
				this.ElementIds.Clear();
				this.InitializePosition();
				return;
			}

			this.ElementIds.Clear();
			this.ElementIds.Add(id);
			this.InitializePosition();

			// An ItemsReset with an empty list tells listeners to reload after the id changes.
			OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList( ) ) );
		}	
		protected override void InitializeElementIds()
		{
			ElementIds = new HmIDCollection( );
		}

		protected override void InitializeFieldDefinitions()
		{
			IField modelingElementField = Manager.ModelingElementField("Notes");

			FieldDefinitions.Add( new DomainFieldDefinition( this,
				modelingElementField, modelingElementField.Name, ( ( IEditField ) modelingElementField ).DefaultValue ) ); 
		} 

		protected override void InitializeColumnDefinitions()
		{
			// Depends on the Notes definition already being added by InitializeFieldDefinitions.
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Notes" ), 25 ) ); 
		}
	}
}
