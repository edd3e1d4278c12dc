/*
 * Keeps a list of drop-down toggle button settings, each pairing a button name with a default
 * command name, on top of the ribbon customization manager base. NewElement creates the elements,
 * Add fills them from a two-item argument array, and AddDropDownToggleButton is the typed way in.
 * CacheElements copies the current elements aside. StoreDefaultsAndRestoreCache then hands the
 * current list to CacheDefaultElements, empties it and puts the copied elements back, so it relies
 * on an earlier CacheElements call; without one the cache is empty and the list ends up empty.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
	public class DropDownToggleSettingsManager : RibbonCustomizationManagerBase
	{
		#region Data Members

		/// <summary>
		/// Holds the element references copied by CacheElements; the ElementsCache property creates
		/// it on first use.
		/// </summary>
		private ElementListManagerElementCollection m_elementsCache;

		private struct StorageStrings
		{
			public const string ElementLabel = "DownToggleButton";
			public const string ElementCountLabel = "CountOfDropDownToggleButtons";
		}

		private const int INITIAL_CAPACITY = 16;

		#endregion

		public DropDownToggleSettingsManager()
			: base(3,
				   "DropDownToggleSettings", 
				   1,
				   StorageStrings.ElementLabel, StorageStrings.ElementCountLabel, INITIAL_CAPACITY)
		{
		}

		#region IStorageElement Overrides

		/// <summary>
		/// arguments[0] is the button name and arguments[1] the default command name; both are cast
		/// to string, so a value of another type throws InvalidCastException.
		/// </summary>
		public override object Add(object[] arguments)
		{
			int newPosition = Add();

			DropDownToggleSettingsElement returnElement = (DropDownToggleSettingsElement)ElementAt(newPosition);

			if (arguments != null)
			{
				string argName = (string)arguments[0];
				returnElement.ButtonName = argName;

				string argDefaultCommandName = (string)arguments[1];
				returnElement.DefaultCommandName = argDefaultCommandName;
			}
			else
			{
				throw new Exception("Something awry in DropDownToggleSettingsManager::Add()");
			}

			return returnElement;
		}

		public void AddDropDownToggleButton(string buttonName, string defaultCommandName)
		{
			this.Add(new object[] { buttonName, defaultCommandName });
		}

		#endregion

		#region Methods For RibbonClient Use

		internal void CacheElements()
		{
			ElementsCache.Clear();

			foreach (IElementListManagerElement element in this.Elements())
			{
				ElementsCache.Add(element);
			}
		}

		internal void StoreDefaultsAndRestoreCache()
		{
			// Runs before Clear so CacheDefaultElements still sees the current elements.
			CacheDefaultElements();
			this.Elements().Clear();

			foreach (IElementListManagerElement element in ElementsCache)
			{
				this.Elements().Add(element);
			}
		}

		#endregion

		#region Protected Overridables

		protected override void InitializeNewElement(int position)
		{
			// Nothing to do
		}

		protected override void InitializeSupportedFields()
		{
			// Nothing to do
		}

		protected override IElementListManagerElement NewElement()
		{
			return new DropDownToggleSettingsElement(this.Count, this);
		}

		protected override void BeforeResetToDefaults()
		{
			// Nothing to do
		}

		#endregion

		public override Type ElementType
		{
			get { return typeof(DropDownToggleSettingsElement); }
		}

		#region Private Properties

		private ElementListManagerElementCollection ElementsCache
		{
			get
			{
				if (m_elementsCache == null)
				{
					// Sized to the element count at first use; later calls reuse the same
					// collection, which CacheElements clears each time.
					m_elementsCache = new ElementListManagerElementCollection(Elements().Count);
				}
				return m_elementsCache;
			}
		}

		#endregion
	}
}
