/*
 * Editor model for a single storm event. It holds at most one element ID and exposes only the
 * Notes field, shown in one column.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class StormEventEditorModel : GraphicalSupportElementEditorModelBase
	{
		public StormEventEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
		}

		public override void UpdateElementID(int id)
		{
			// Any negative id empties the selection and resets the position without raising
			// ItemsChanged. Listeners are therefore not told about the cleared state.
			if (id < 0)
			{
				this.ElementIds.Clear();
				this.InitializePosition();
				return;
			}

			this.ElementIds.Clear();
			this.ElementIds.Add(id);
			this.InitializePosition();

			// After a valid id replaces the previous one, an ItemsReset with an empty list tells
			// listeners to reload.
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
			// Looks up the Notes definition added in InitializeFieldDefinitions, so that method
			// has to run first. 25 is the column width.
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Notes" ), 25 ) ); 
		}
	}
}
