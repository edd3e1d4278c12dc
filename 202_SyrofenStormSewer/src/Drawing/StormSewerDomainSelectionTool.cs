/*
 * Adds storm sewer context-menu items to the window selection tool: a pond maker entry, two
 * profile entries, and a test that decides when the standard profile item applies. Each factory
 * stores its context object in the menu item's Tag and wires a click handler that casts the Tag
 * back, so the Tag's type must match what its handler expects. The handlers do nothing when there
 * is no parent form UI model; otherwise they run a form command or a profile action from the storm
 * sewer action factory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Drawing
{
	public class StormSewerDomainSelectionTool : WindowDomainSelectionTool
	{
		#region Constructor

		public StormSewerDomainSelectionTool(string name, IDomainManager domainManager, IGraphicalParentFormUIModel parentFormUIModel, string applicationLabel)
			: 
			base(name, domainManager, parentFormUIModel, applicationLabel)
		{
		}

		#endregion
		#region Methods


		#region Protected methods
		/// <summary>
		/// Tags the item with the selected drawing object so that the click handler can pass its
		/// ElementID to the pond maker command.
		/// </summary>
		protected TaggedMenuItem NewMenuItem_PondMaker(IDrawingControl drawingControl, IDrawingObject domainElementSelection)
		{
			TaggedMenuItem item = new TaggedMenuItem();

			item.Text = TextManager.Current["PondMakerDrawingPaneContextMenu"];
			item.Tag = domainElementSelection;
			item.Click += new EventHandler(HandleMenuItemPondMaker_Click);
			item.Enabled = true;

			return item;
		}

		/// <summary>
		/// Tags the item with the drawing object; the click handler chooses a link or a node
		/// profile from the object's type.
		/// </summary>
		protected Framework.Windows.Forms.Components.TaggedMenuItem NewMenuItem_Profile(IDrawingControl drawingControl, IDrawingObject drawingObject)
		{
			Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem item = new Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem();

			item.Text = Syrofen.Support.Support.TextManager.Current["createProfileMenuItem"];
			item.Tag = drawingObject;
			item.Click += new EventHandler(HandleMenuItemProfile_Click);
			item.Enabled = true;

			return item;
		}

		/// <summary>
		/// Unlike the single-object profile item, this one is tagged with the drawing control
		/// itself, so the handler can read the whole current selection when clicked.
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem NewMenuItem_ProfileShortestPath(IDrawingControl drawingControl)
		{
			Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem item = new Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem();

			item.Text = Syrofen.Support.Support.TextManager.Current["createProfileMenuItem"];
			item.Tag = drawingControl;
			item.Click += new System.EventHandler(this.HandleShortestPathProfile_Click);
			item.Enabled = true;
			return item;
		}

		/// <summary>
		/// True only for a single selected link or node whose element type is not the outfall type,
		/// 10 or 23; for example, two selected nodes give false.
		/// </summary>
		protected bool ShouldAddProfileStandardMenuitem(int selectionCount, IDrawingObject drawingObject)
		{
			if (selectionCount == 1)
			{
				if (drawingObject is ILinkDrawingObject || drawingObject is INodeDrawingObject)
				{
					if ((drawingObject.ElementTypeID != (int)DomainElementType.OutfallElementManager) &&
						(drawingObject.ElementTypeID != 10) &&
						(drawingObject.ElementTypeID != 23))
					{
						return true;
					}
				}
			}

			return false;
		}

		private void HandleMenuItemPondMaker_Click(object sender, EventArgs e)
		{
			if (this.ParentFormUIModel != null)
			{
				TaggedMenuItem menuItem = (TaggedMenuItem)sender;
				// The direct casts expect the sender to be a TaggedMenuItem tagged with a drawing
				// object, as NewMenuItem_PondMaker sets up.
				IDrawingObject drawingObject = (IDrawingObject)menuItem.Tag;

				this.ParentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.PondMakerForm, drawingObject.ElementID);
			}
		}

		private void HandleMenuItemProfile_Click(object sender, System.EventArgs e)
		{
			if (this.ParentFormUIModel != null)
			{
				TaggedMenuItem menuItem = sender as TaggedMenuItem;
				IDrawingObject drawingObject = menuItem.Tag as IDrawingObject;

				// Any tag that is not a link drawing object takes the node profile branch.
				if (drawingObject is ILinkDrawingObject)
				{
					this.ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetCreateAndShowLinkProfileAction(drawingObject.ElementTypeID, drawingObject.ElementID, true).Execute();
				}
				else
				{
					this.ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetCreateAndshowNodeProfileAction(drawingObject.ElementTypeID, drawingObject.ElementID, true).Execute();
				}
			}
		}

		private void HandleShortestPathProfile_Click(object sender, System.EventArgs e)
		{
			if (this.ParentFormUIModel != null)
			{
				TaggedMenuItem menuItem = (TaggedMenuItem)sender;
				IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;
				// The selection is read at click time, not when the menu was built.
				System.Collections.IList selectedObjectsList = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
				HmIDCollection selectedElementIdCollection = new HmIDCollection();

				// A null selection list still runs the command, with an empty ID collection.
				if (selectedObjectsList != null)
				{
					foreach (IDrawingObject drawingObject in selectedObjectsList)
					{
						selectedElementIdCollection.Add(drawingObject.ElementID);
					}
				}

				this.ParentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.ProfileLinksAndNodes, selectedElementIdCollection);
			}
		}
		#endregion
		#endregion

	}
}
