/*
 * Links the layer selection dialog to path strings. It shows the dialog, caches the chosen path
 * together with its type-ID/selection-set pair and the managers, and parses paths back into type
 * IDs and a selection set ID. LayerExists accepts the cached path at once and otherwise parses the
 * path against the active domain data set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Calculations.Data.Domain;
using LanviVia;

namespace Syrofen.LoadBuilder.Calculations.Data.Domain
{
	public sealed class DomainDataTools
	{
		private Pair m_lastCachedDomainElementTypeIDSelectionSetIDPair;
		private string m_lastSelectedPath;
		private IDomainElementManager [] m_lastCachedDomainElementManagers;

		public DomainDataTools( )
		{
		}

		public bool LayerExists(string path)
		{
			// The path chosen last in the dialog is accepted without parsing.
			if (path.Equals(m_lastSelectedPath))
			{
				return true;
			}
			IList<int> listDomainElementTypeIDs = new List<int>();
			int selectionSetID = 0;
			ParseDomainPath(LoadBuilderLibrary.ActiveDomainDataSet, path, ref listDomainElementTypeIDs, ref selectionSetID);
			// True when at least one segment matched a type label; the selection set is not
			// checked.
			return (listDomainElementTypeIDs.Count != 0);
		}

		/// <summary>
		/// Opens the model elements that the path names (types and selection set) as a layer.
		/// </summary>
		public IDataLayer OpenLayer(string path)
		{
			return new StandardDataSet().DataLayer(path);
		}

		public string OpenWithDialogPrompting( IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType [] filter, IDomainElementManager [] domainElementManagers, bool isMultipleDomainElementsAllowed)
		{
			DomainLayerSelectionDialog layerSelectionDialog = new DomainLayerSelectionDialog(isMultipleDomainElementsAllowed);

			layerSelectionDialog.Text = dialogTitle;
			layerSelectionDialog.InitializeData(domainElementManagers);

			// The native owner handle is wrapped so the dialog can be modal over that window.
			if (layerSelectionDialog.ShowDialog(new UnmanagedWin32Window(ownerWindowHandle)) == System.Windows.Forms.DialogResult.OK)
			{
				this.m_lastCachedDomainElementTypeIDSelectionSetIDPair = layerSelectionDialog.DomainElementTypeIDSelectionSetSelected;
				this.m_lastCachedDomainElementManagers = domainElementManagers;
				string text = layerSelectionDialog.SelectedText;
				this.m_lastSelectedPath = text;
				return text;
			}

			// On Cancel the caller gets an empty string and the cached values keep their earlier
			// contents.
			return String.Empty;
		}

		public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType [] filter, IDomainElementManager [] domainElementManagers)
		{
			return OpenWithDialogPrompting( ownerWindowHandle,  dialogTitle,  startPath,  filter,  domainElementManagers,  false);
		}

		/// <summary>
		/// Example: "A\B\S", with types A and B and selection set S, adds the IDs of A and B and
		/// sets selectionSetID to S's ID. IDs are appended to the caller's list, which is not
		/// cleared first.
		/// </summary>
		internal static void ParseDomainPath(IDomainDataSet dataSet, string path, ref IList<int> listDomainElementTypeIDs, ref int selectionSetID)
		{
			int indexList1;
			int indexList2;
			string [] pathElements = path.Split( '\\', '/');
			DomainElementTypeCollection domainElementTypes = dataSet.DomainDataSetType().DomainElementTypes(true);
			for (indexList1 = 0; indexList1 < pathElements.Length; indexList1++)
			{
				for (indexList2 = 0; indexList2 < domainElementTypes.Count; indexList2++)
				{
					// The match ignores case through ToLower; a segment equal to several type
					// labels adds each of their IDs.
					if (pathElements[indexList1].ToLower().Equals(domainElementTypes[indexList2].Label.ToLower()))
					{
						listDomainElementTypeIDs.Add(domainElementTypes[indexList2].Id);
					}
				}
			}
			selectionSetID = 0;
			// The last segment is compared case-sensitively with the localized all-elements text;
			// when it equals that text or matches no set label, selectionSetID stays 0.
			if (!pathElements[pathElements.Length - 1].Equals(TextManager.Current["hlcdd.info.AllElements"]))
			{
				string selectionSetLabel = pathElements[pathElements.Length - 1];
				ModelingElementCollection selectionSets = dataSet.SelectionSetManager.Elements();
				for (indexList1 = 0; indexList1 < selectionSets.Count; indexList1++)
				{
					if (selectionSetLabel.Equals(selectionSets[indexList1].Label))
					{
						selectionSetID = selectionSets[indexList1].Id;
						break;
					}
				}
			}

		}
	}
}
