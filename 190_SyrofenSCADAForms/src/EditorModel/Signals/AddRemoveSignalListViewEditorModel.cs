/*
 * Backs one side of an add/remove signal list view: a single column of signal labels taken from
 * the first supported field of the element manager. Elements are added by copying them from
 * another instance of this class, one at a time or in a batch, and are removed by position.
 * BatchAdd suppresses the per-item ItemsChanged event, so AddRange raises one event that lists
 * every new position.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.SCADA.Forms.EditorModel.Signals
{
	/// <summary>
	///
	/// </summary>
	public class AddRemoveSignalListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IAddRemoveListViewEditorModel
	{
		/// <summary>
		///
		/// </summary>
		/// <param name="amanager"></param>
		/// <param name="anpm"></param>
		public AddRemoveSignalListViewEditorModel( IObjectListManager amanager, NumericPresentationManager anpm )
			: base( "AddRemoveSignalListViewEditorModel", amanager, anpm )
        {
        }

		/// <summary>
		/// True only inside AddRange. While it is set, Add and Remove skip their own ItemsChanged
		/// events.
		/// </summary>
		private bool BatchAdd { get; set; }

		/// <summary>
		///
		/// </summary>
		/// <param name="aindex"></param>
		/// <returns></returns>
		public override string GetRowLabelAt( int aindex )
		{
			// GetRowLabelAt and SetRowLabelAt both use the first field definition, the only one
			// InitializeFieldDefinitions creates.
			return ( string )((FieldDefinitionBase)FieldDefinitions[0]).GetValueAt( aindex );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public bool GetCheckedAt( int aposition )
		{
			return false;
		}

		/// <summary>
		///
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public int GetIndexOfImageAt( int aposition )
		{
			return -1;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aposition"></param>
		/// <param name="aboolchecked"></param>
		/// <returns></returns>
		public bool SetCheckedAt( int aposition, bool aboolchecked )
		{
			return false;
		}

		/// <summary>
		///
		/// </summary>
		/// <param name="aposition"></param>
		/// <param name="alabel"></param>
		/// <returns></returns>
		public bool SetRowLabelAt( int aposition, string alabel )
		{
			((FieldDefinitionBase)FieldDefinitions[ 0 ]).SetValueAt( aposition, alabel );
			return true;
		}

		#region IAddRemoveListViewEditorModel Members

		/// <summary>
		/// 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="index"></param>
		public void Add( IAddRemoveListViewEditorModel source, int index )
		{
			// The source must be an AddRemoveSignalListViewEditorModel, and index is a position in
			// that source, not in this list.
			SignalElement newElement = ( ( AddRemoveSignalListViewEditorModel )source ).ElementAt( index ) as SignalElement;

			AddNewElement( new object[] { newElement } );

			// The new element is reported at Count - 1, so it is taken to be appended last.
			if ( !BatchAdd )
				OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsAdded, new ArrayList( new int[] { Count - 1 } ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="indices"></param>
		public void AddRange( IAddRemoveListViewEditorModel source, int[] indices )
		{
			// Example: with 3 items and an indices array of length 2, the single event carries
			// positions 3 and 4.
			IList changedIds = new ArrayList( indices.Length );

			BatchAdd = true;

			try
			{
				for ( int i = 0; i < indices.Length; i++ )
				{
					// Add is given the position itself, which it reads as a position in the source.
					Add( source, indices[ i ] );

					changedIds.Add( Count - 1 );
				}
			}
			finally
			{
				// The flag is reset and the event raised in finally, so the batch event still goes
				// out, listing what was added, if an Add throws part way through.
				BatchAdd = false;

				OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsAdded, changedIds ) );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		public void Remove( int index )
		{
			// index is a position in this list. Remove raises its own event here because BatchAdd
			// is set only during AddRange.
			ElementManager.Delete( index );

			MakeDirty();

			if ( !BatchAdd )
				OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsRemoved, new ArrayList( new int[] { index } ) ) );
		}

		/// <summary>
		///
		/// </summary>
		/// <param name="indices"></param>
		public void RemoveRange( int[] indices )
		{
			RemoveIndices( new ArrayList( indices ) );
		}

		#endregion
		#region ITableEditorModel Members
		/// <summary>
		/// 
		/// </summary>
		/// <param name="elements"></param>
		/// <returns></returns>
		public int[] SelectIndices( SelectionSetItemCollection elements )
		{
			return new int[ 0 ];
		}
		#endregion ITableEditorModel Members
		#region ITableEditorModel Members

		/// <summary>
		///
		/// </summary>
		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		///
		/// </summary>
		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region ElementManagerEditorModel Members
		/// <summary>
		///
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// Only the first supported field is used, which gives the list one column, 25 wide.
			FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, ElementManager.SupportedFields()[ 0 ] ) );
		}

		/// <summary>
		///
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add( new ColumnDefinition( (IFieldDefinition)FieldDefinitions[ 0 ], 25 ) );
		}
		#endregion

		#region SelectableObjectListEditorModelBase Members

		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "SignalLabel" };
			}
		}

		#endregion
	}
}
