/*
 * Limits a selection-set element editor model to one element for a property grid and exposes only
 * the ElementID, Label and Notes field definitions. The constructor replaces the base's element
 * IDs with the single ID and selects it.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Adapting
{
	public class SelectionSetPropertyEditorModel : SelectionSetElementEditorModel, IPropertyGridEditorModel
    {
		#region Constructors

		public SelectionSetPropertyEditorModel( int id, FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel ): base( fielddelegate, amanager, anpm, achannel, aundomanager, projecteventchannel, applicationModel )
		{
			// Clearing first leaves exactly one ID, so position 0 always refers to the given
			// element.
			ElementIds.Clear();
			ElementIds.Add( id );
			this.Position = 0;
		}

		#endregion Constructors		

		#region Overrided Methods

		/// <summary>
		/// Always returns three entries in a fixed order. A name with no definition gives a null
		/// entry, because the Hashtable indexer returns null for a missing key.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			// We only want to show the ElementId, Label and Notes
			IList list = new ArrayList();
			Hashtable fieldHashtable = this.ToHashtable();
			list.Add( fieldHashtable[ "ElementID" ] );
			list.Add( fieldHashtable[ "Label" ] );
			list.Add( fieldHashtable[ "Notes" ] );
			return list;
		}

		#endregion Overrided Methods

		#region Highjacked Methods
		/// <returns>Hashtable version of the fieldDefinitions</returns>
		private Hashtable ToHashtable()
		{
			// Indexes definitions by Name. When two share a name, the later one replaces the
			// earlier. An exception is traced and the entries built so far are still returned.
			Hashtable retValue = new Hashtable( this.FieldDefinitions.Count );
			try 
			{
				for( int i = 0; i < this.FieldDefinitions.Count; i++ )
				{
					IFieldDefinition currDef =(IFieldDefinition) this.FieldDefinitions[i];
					if ( retValue.ContainsKey( currDef.Name ) )
						retValue[ currDef.Name ] = currDef;
					else
						retValue.Add( currDef.Name, currDef );
				}
			}
			catch( Exception eX )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "ToHashtable", eX, "Error Occurring when clicking on property grid" );
			}
			return retValue;
		}
		#endregion
	}
}
