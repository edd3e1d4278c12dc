/*
 * Shows a three-item context menu whose entries create a domain selection set, add to one, or
 * remove from one. Each entry passes a collection of element ids and the project to the
 * selection-set interaction object. LoadContextMenu must run first: it clears any old items,
 * stores the project, table model and interaction, and rebuilds the entries. OnPopup and every
 * click handler then enable the add and remove entries only while the project's
 * SelectionSetManager count is above zero. The ids come from the list given to SetIDs if there is
 * one, else from every row of a domain element table model, else an empty collection.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
#endregion


namespace Syrofen.Framework.Windows.Forms.Components
{
	public class SelectionSetContextMenu : System.Windows.Forms.ContextMenu, ISelectionSetContextMenu
	{
		#region Constructors
		#region Constructors
		public SelectionSetContextMenu() : base()
		{
		}
		#endregion
		#endregion


		#region ISelectionSetContextMenu Interface
		#region Methods
		/// <summary>
		/// Calling this again replaces the items rather than appending to them, because
		/// UnloadContextMenu clears them first.
		/// </summary>
		public void LoadContextMenu( IDomainProject project, ITableEditorModel tableEditorModel, ISelectionSetInteraction selectionSetInteraction )
		{
			UnloadContextMenu();
			
			m_selectionSetInteraction = selectionSetInteraction;
			m_project = project;
			m_tableEditorModel = tableEditorModel;
			
			AddDefaultMenuItems();
		}

		public void UnloadContextMenu()
		{
			MenuItems.Clear();
		}

		/// <summary>
		/// A non-null list set here wins over the table model rows in GetSelectionSetCollection;
		/// passing null falls back to the rows.
		/// </summary>
		public void SetIDs(IList ids)
		{
			m_ids = ids;
		}
		#endregion

		#region Properties
		public ISelectionSetInteraction SelectionSetInteraction
		{
			get{ return m_selectionSetInteraction;}
			// Null is ignored, so the previous interaction stays in place.
			set{ if(value!=null){m_selectionSetInteraction = value;}}
		}
		#endregion        
		#endregion


		#region Overrides
		protected override void OnPopup(EventArgs e)
		{
			base.OnPopup (e);
	
			// Only items 1 and 2 (add, remove) depend on existing sets; item 0 (create) stays
			// enabled.
			bool enabled = Project.SelectionSetManager.Count > 0;

			MenuItems[1].Enabled = enabled;
			MenuItems[2].Enabled = enabled;
		}
		#endregion


		#region Private Methods
		/// <summary>
		/// The order matters, because OnPopup and the handlers address the items by index 1 and 2.
		/// </summary>
		private void AddDefaultMenuItems()
		{
			MenuItems.Add(TextManager.Current["createSelectionSetMenuItem"],
				new System.EventHandler(HandleClickNewSelectionSet));
			MenuItems.Add(TextManager.Current["addToSelectionSetMenuItem"],
				new System.EventHandler(HandleClickAppendToSelectionSet));
			MenuItems.Add(TextManager.Current["removeFromSelectionSetMenuItem"],
				new System.EventHandler(HandleClickRemoveFromSelectionSet));
		}

		private HmIDCollection GetSelectionSetCollection()
		{
			HmIDCollection selectionSet = null;

			if(m_ids!=null)
			{
				selectionSet = new HmIDCollection(m_ids.Count);

				// Each entry is cast to int, so a list holding other types throws
				// InvalidCastException here.
				foreach(int id in m_ids)
				{
					selectionSet.Add(id);
				}
			}
			else if(TableEditorModel is IDomainElementEditorModel)
			{
				IDomainElementEditorModel elementEditorModel = (IDomainElementEditorModel)TableEditorModel;
				selectionSet = new HmIDCollection(elementEditorModel.Count);
				
				// Example: a model with Count 3 yields the ids of rows 0, 1 and 2, in row order.
				for(int row = 0; row < elementEditorModel.Count; row ++)
				{
					selectionSet.Add(elementEditorModel.ElementIdAt(row));
				}
			}
			else
			{
				selectionSet = new HmIDCollection();
			}

			return selectionSet;
		}
		#endregion


		#region Properties
		private ITableEditorModel TableEditorModel
		{
			get{ return m_tableEditorModel;}
		}

		private IDomainProject Project
		{
			get{ return m_project;}
		}
		#endregion


		#region Event Handlers
		private void HandleClickNewSelectionSet( object sender, EventArgs e )
		{
			SelectionSetInteraction.CreateDomainSelectionSet( GetSelectionSetCollection( ), Project );

			// The action may change the number of sets, so the states are refreshed; creating the
			// first set enables add and remove at once.
			MenuItems[1].Enabled = Project.SelectionSetManager.Count > 0;
			MenuItems[2].Enabled = Project.SelectionSetManager.Count > 0;
		}

		private void HandleClickAppendToSelectionSet( object sender, System.EventArgs e )
		{
			SelectionSetInteraction.AddToDomainSelectionSet( GetSelectionSetCollection( ), Project );

			MenuItems[1].Enabled = Project.SelectionSetManager.Count > 0;
			MenuItems[2].Enabled = Project.SelectionSetManager.Count > 0;
		}

		private void HandleClickRemoveFromSelectionSet( object sender, System.EventArgs e )
		{
			SelectionSetInteraction.RemoveFromDomainSelectionSet( GetSelectionSetCollection( ), Project );

			MenuItems[1].Enabled = Project.SelectionSetManager.Count > 0;
			MenuItems[2].Enabled = Project.SelectionSetManager.Count > 0;
		}
		#endregion


		#region Private Data Members
		private ITableEditorModel m_tableEditorModel;
		private IDomainProject m_project;
		private ISelectionSetInteraction m_selectionSetInteraction;
		private IList m_ids;
		#endregion
	}
}
