/*
 * Stores the ribbon's global user settings as a single element: whether the ribbon starts
 * minimized and whether the quick access toolbar sits above it. Read and Write are custom. Write
 * emits the manager's node wrapping one element node. Read finds the manager node, adds one fresh
 * element, checks the element node's name and lets the element read its own fields.
 * AddRibbonDefaultSettings adds the element that Read hands to CacheDefaultElements before
 * clearing the list.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.UI.Integration
{
	public class RibbonGlobalUserSettingsManager : RibbonCustomizationManagerBase, IObjectListManager
	{
		#region Constants

		private struct StorageStrings
		{
			public const string ElementLabel = "RibbonGlobalUserSettingsElement";
		}

		private const int INITIAL_CAPACITY = 1;

		#endregion
		public RibbonGlobalUserSettingsManager()
			: base(2,
				   "GlobalUserSettings",
				   1,
				   StorageStrings.ElementLabel, string.Empty, INITIAL_CAPACITY)
		{
		}

		#region IStorageElement Overrides

		public override object Add(object[] arguments)
		{
			int newPosition = Add();

			RibbonGlobalUserSettingsElement returnElement = (RibbonGlobalUserSettingsElement)ElementAt(newPosition);

			if (arguments != null)
			{
				// arguments[0] is the minimized flag and arguments[1] the toolbar-above-ribbon
				// flag; both are unboxed as bool, so a value of another type throws
				// InvalidCastException.
				bool argMinimized = (bool)arguments[0];
				returnElement.IsRibbonMinimized = argMinimized;

				bool argQATAboveRibbon = (bool)arguments[1];
				returnElement.IsQuickAccessToolBarAboveRibbon = argQATAboveRibbon;
			}
			else
			{
				throw new Exception("Something awry in RibbonGlobalUserSettingsManager::Add()");
			}

			return returnElement;
		}

		public override void Read(Syrofen.Support.Storage.IStorageReadStream stream, int version)
		{
			// CacheDefaultElements runs while the list still holds its current elements.
			CacheDefaultElements();
			this.Elements().Clear();

			IStorageXmlReadStream reader = GetStorageXmlReadStream(stream);

            // The node may arrive before this manager's own node; jump over the grandparent node if needed
            reader.NextContentNode();
            if (reader.Name != this.Name)
            {
                reader.NextContentNode();
            }

			// This element lands at position 0 because the list was just cleared, which is why
			// ElementAt(0) is read below.
			Add();

            // Consume the grandchild node
			reader.NextContentNode();
			if (reader.Name != StorageStrings.ElementLabel)
			{
				throw new StorageException("Expected node RibbonGlobalUserSettingsElement" +
					" in RibbonGlobalUserSettingsManager::Read()");
			}

			IStorageAtom atom = this.ElementAt(0) as IStorageAtom;

			if (atom == null)
			{
				throw new StorageException("Element must implement IStorageAtom" +
					" in RibbonGlobalUserSettingsManager::Read()");
			}

			atom.Read(stream, version);
		}


		public override void Write(Syrofen.Support.Storage.IStorageWriteStream stream)
		{
			IStorageXmlWriteStream xmlStream = stream as IStorageXmlWriteStream;
			xmlStream.WriteStartElement(this.Name);

			// Only the first element is written, which matches Read adding exactly one.
			IStorageAtom atom = this.ElementAt(0) as IStorageAtom;

			xmlStream.WriteStartElement(StorageStrings.ElementLabel);
			atom.Write(stream);
			xmlStream.WriteEndElement();

			xmlStream.WriteEndElement();
		}

		#endregion

		#region IObjectListManager Overrides

		/// <summary>
		/// Explicit interface implementation, so IObjectListManager callers get the element
		/// collection as a non-generic IList.
		/// </summary>
		IList Syrofen.Framework.Manager.IObjectListManager.Elements()
		{
			return this.Elements();
		}

		#endregion

		#region Methods For RibbonClient Use

		public void AddRibbonDefaultSettings(bool intiallyMinimized, bool quickAccessToolBarInitiallyAboveRibbon)
		{
			this.Add(new object[] {intiallyMinimized, quickAccessToolBarInitiallyAboveRibbon});
		}

		#endregion


		#region Protected Overridables

		protected override void InitializeNewElement(int position)
		{
			// Nothing to do
		}

		protected override IElementListManagerElement NewElement()
		{
			return new RibbonGlobalUserSettingsElement(this.Count, this);
		}

		protected override void InitializeSupportedFields()
		{
			// No supported fields
		}

		protected override void BeforeResetToDefaults()
		{
			// Nothing to do
		}

		public override Type ElementType
		{
			get { return typeof(RibbonGlobalUserSettingsElement); }
		}

		#endregion
	}
}
