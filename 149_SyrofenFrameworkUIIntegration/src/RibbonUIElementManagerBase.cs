/*
 * Shared base for managers whose elements are ribbon UI elements tied to commands by name. Add
 * fills a new element's command name, visibility and separator flag from a three-item argument
 * array, and InitializeNewElement gives each new element the command factory. After a read,
 * PostRead rebuilds the loaded list from its synchronization with the default list, then calls the
 * AfterSynchronize hook. Before the first reset to defaults on a manager instance, each default
 * element takes the associated UI element of the loaded element with the same command name.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
	public abstract class RibbonUIElementManagerBase : RibbonCustomizationManagerBase
	{
		#region Constants

		private struct StorageStrings
		{
			public const string ElementLabel				= "RibbonUIElement";
			public const string ElementCountLabel			= "CountOfRibbonUIElements";
		}

		private const int INITIAL_CAPACITY = 32;				

		#endregion

		public RibbonUIElementManagerBase(int storageElementId, string managerName,
								  		  int managerVersion, IRibbonUICommandFactory ribbonUICommandFactory)
			: base(storageElementId, managerName, managerVersion,
				   StorageStrings.ElementLabel, StorageStrings.ElementCountLabel,INITIAL_CAPACITY)
		{
			RibbonUICommandFactory = ribbonUICommandFactory;
			// Starts false so the first BeforeResetToDefaults copies the associated UI elements;
			// later resets skip that step.
			AssociatedUIElementUpdated = false;
		}

		#region IStorageElement Overrides

		/// <summary>
		/// Encapsulates adding default elements for QAT and RADRibbon
		/// </summary>
		public override object Add(object[] arguments)
		{
			int newPosition = Add();

			IRibbonUIElement returnElement = (IRibbonUIElement) ElementAt(newPosition);

			if (arguments != null)
			{
				string argName = (string)arguments[0];
				returnElement.AssociatedCommandName = argName;

				bool argVisible = (bool)arguments[1];
				returnElement.IsVisible = argVisible;

				bool argSeparatorAfter = (bool)arguments[2];
				returnElement.SeparatorAfter = argSeparatorAfter;
			}
			else
			{
				throw new Exception("Something awry in RibbonUIElementManagerBase::Add()");
			}

			return returnElement;
		}


		// Approach: Synchronize with the defaults.
		public override void PostRead()
		{
			SynchronizeWithDefaultElements();
			AfterSynchronize();
		}

		protected virtual void AfterSynchronize()
		{
		}

		#endregion

		#region Protected Overrides

		protected override void InitializeNewElement(int position)
		{
			RibbonUIElementBase ribbonUIElementBase = this.ElementAt(position) as RibbonUIElementBase;
			ribbonUIElementBase.RibbonUICommandFactory = this.RibbonUICommandFactory;
		}


		protected override void BeforeResetToDefaults()
		{
			if (!AssociatedUIElementUpdated)
			{
				UpdateDefaultElementsAssociatedUIElements();
				AssociatedUIElementUpdated = true;
			}
		}

		#endregion

		#region Private Helper Functions

		private void SynchronizeWithDefaultElements()
		{
			// Approach:
			//		[1] Create a temporary IList of the cached elements
			//		[2] Clear the list mgr elements and repopulate from the synchronized list

			IList<INamable> resolvedElements = new List<INamable>(this.Elements().Count);

			foreach (IElementListManagerElement elementToClone in this.Elements())
			{
				INamable nam = (INamable)elementToClone;
				resolvedElements.Add(nam);
			}

			// The list is passed by ref, so SynchronizeNamedLists can replace it; the list that
			// comes back, not the one built above, is what gets re-added.
			SupportLibrary.SynchronizeNamedLists(this.DefaultElements, ref resolvedElements);

			// Emptied first so that after the loop only the synchronized elements remain.
			this.Elements().Clear();

			foreach (INamable resolvedElement in resolvedElements)
			{
				RibbonUIElementBase uiElement = (RibbonUIElementBase)resolvedElement;
				uiElement.AddClone();
			}
		}

		private void UpdateDefaultElementsAssociatedUIElements()
		{
			foreach (IElementListManagerElement loadedElement in this.Elements())
			{
				IRibbonUIElement loadedUIElement = (IRibbonUIElement)loadedElement;

				foreach (IRibbonUIElement defaultUIElement in this.DefaultElements)
				{
					// Matching is by command name, and the first matching default wins; a default
					// with no loaded counterpart keeps its current associated UI element.
					if (loadedUIElement.AssociatedCommandName == defaultUIElement.AssociatedCommandName)
					{
						defaultUIElement.AssociatedUIElement = loadedUIElement.AssociatedUIElement;
						break;
					}
				}
			}
		}

		#endregion

		#region Private Data

		private IRibbonUICommandFactory RibbonUICommandFactory { get; set; }

		private bool AssociatedUIElementUpdated { get; set; }

		#endregion
	}
}
