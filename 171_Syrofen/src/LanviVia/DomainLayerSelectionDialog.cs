/*
 * Shows a modal list of layer choices and reports which one the user picked. Each choice pairs a
 * domain element type, or in multiple mode a combination of types, with either all elements or one
 * selection set. InitializeData must run before the dialog is shown. It fills the list box and,
 * for each row it adds, records under that row's index the type-ID list and the selection set ID
 * (0 on the all-elements rows). In multiple mode it also records a backslash-joined internal path
 * for each row. After an OK result, callers read DomainElementTypeIDSelectionSetSelected and
 * SelectedText, and both look up the current list index in those maps.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;

using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Framework.Support;
using System.Resources;

namespace LanviVia
{
	public class DomainLayerSelectionDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSelect;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Read from the first manager's data set only, and offered under every type in the list.
		/// </summary>
		private Syrofen.Domain.ModelingElementCollection m_selectionSets;
		private Syrofen.Domain.IDomainElementManager [] m_domainElementManagers;
		/// <summary>
		/// Set only by the constructors; it decides which list-building path InitializeData takes
		/// and what SelectedText returns.
		/// </summary>
		private bool m_isMultipleDomainElementsAllowed;
		/// <summary>
		/// Keys are list-box row indices; each value holds the type-ID list and selection set ID
		/// behind that row.
		/// </summary>
		private IDictionary<int, Pair> m_dicSelectedIndexToPairMap;
		/// <summary>
		/// Filled only in multiple mode, and read by SelectedText only in that mode.
		/// </summary>
		private  IDictionary<int, string> m_dicSelectedIndexToInternalLabelMap;



		public DomainLayerSelectionDialog(bool isMultipleDomainElementsAllowed)
		{
			this.m_isMultipleDomainElementsAllowed = isMultipleDomainElementsAllowed;
			InitializeComponent();
		}

		/// <summary>
		/// Defaults to single-type rows.
		/// </summary>
		public DomainLayerSelectionDialog()
		{
			this.m_isMultipleDomainElementsAllowed = false;
			InitializeComponent();
		}

		/// <summary>
		/// The array must hold at least one manager, because element [0] supplies the selection
		/// sets.
		/// </summary>
		public void InitializeData(IDomainElementManager [] domainElementManagers)
		{
			m_domainElementManagers = domainElementManagers;
			m_selectionSets = m_domainElementManagers[0].DomainDataSet.SelectionSetManager.Elements();

			buttonCancel.Text = TextManager.Current["buttonCancel.Text"];
			buttonSelect.Text = TextManager.Current["buttonSelect.Text"];
			label1.Text = TextManager.Current["label1.Text"];


			if (IsMultipleDomainElementsAllowed)
			{
				InitializeListForMultipleDomainElements();
			}
			else
			{
				string allElements = TextManager.Current["hlcdd.info.AllElements"];
				string [] args;
				// Single-mode layout: for types T1, T2 and one selection set S1, rows 0..3 read
				// T1\All, T1\S1, T2\All, T2\S1, where All is the localized all-elements text.
				for (int index = 0; index < m_domainElementManagers.Length; index++)
				{
					// One ID list is shared by every row of this type.
					IList<int> ids = new List<int>(1);
					args = new string [2];
					args[0] = this.m_domainElementManagers[index].DomainElementType().Label;
					args[1] = allElements;
					listBox1.Items.Add(string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args));
					ids.Add(this.m_domainElementManagers[index].DomainElementType().Id);
					// Count - 1 is the index of the row just added, which keeps the map keys equal
					// to list-box indices.
					SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(ids, 0));
					for (int sub = 0; sub < m_selectionSets.Count; sub++)
					{
						args[1] = this.m_selectionSets[sub].Label;
						listBox1.Items.Add(string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args));
						int selectionSetID = this.m_selectionSets[sub].Id;
						SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(ids, selectionSetID));
					}
				}
			}
		}

		public Pair DomainElementTypeIDSelectionSetSelected
		{
			get
			{
				// With no row selected, SelectedIndex is -1 and has no key, so the dictionary
				// lookup throws; read this only after an OK result.
				return SelectedIndexToPairMap[listBox1.SelectedIndex];
			}
		}

		public string SelectedText
		{
			 get
			 {
				 if(IsMultipleDomainElementsAllowed)
				 {
					 int selectedIndex = listBox1.SelectedIndex;
					 // Returns the internal path rather than the shown text, because the shown
					 // combined label comes from a localized template, while the internal path
					 // joins plain type labels with backslashes that ParseDomainPath can split.
					 string strSelectedIndex = SelectedIndexToInternalLabelMap[selectedIndex];
					 return strSelectedIndex;
				 }
				return listBox1.SelectedItem.ToString();
			 }
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DomainLayerSelectionDialog));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSelect = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonSelect
			// 
			resources.ApplyResources(this.buttonSelect, "buttonSelect");
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
			// 
			// listBox1
			// 
			resources.ApplyResources(this.listBox1, "listBox1");
			this.listBox1.Name = "listBox1";
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// DomainLayerSelectionDialog
			// 
			this.AcceptButton = this.buttonSelect;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DomainLayerSelectionDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// -1 means no row, so Select stays disabled until the user picks one.
			buttonSelect.Enabled = ( listBox1.SelectedIndex > -1 ) ;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void buttonSelect_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, so ShowDialog returns OK.
			this.DialogResult =  System.Windows.Forms.DialogResult.OK;
		}


		/// <summary>
		/// Adds the combined rows first, then per-type rows laid out as in single mode; both the
		/// pair map and the internal-label map get an entry for every row.
		/// </summary>
		private void InitializeListForMultipleDomainElements()
		{
			string allElements = TextManager.Current["hlcdd.info.AllElements"];
			IList<int> listDomainElementTypeIDs = new List<int>(m_domainElementManagers.Length);
			int selectionSetId = 0;
			string strAllDomainElements = null;
			string multipleDomainElementsInternalLabel = null;
			// Fills the combined display label, the internal path and the IDs of all types.
			GetDomainElementsLabelsAndSupportedTypeIDs(ref strAllDomainElements, ref multipleDomainElementsInternalLabel, ref listDomainElementTypeIDs);
			// Combined rows are added only when there is more than one manager; with one manager
			// they would repeat the per-type rows.
			if(listDomainElementTypeIDs.Count > 1)
			{
				string [] args = new string[2];
				args[0] = strAllDomainElements;
				args[1] = allElements;
				string text1 = string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args);
				args = new string[2];
				args[0] = multipleDomainElementsInternalLabel;
				args[1] = allElements;
				string text2 = string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args);
				listBox1.Items.Add(text1);
				// Every combined row shares this same list of all type IDs.
				SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(listDomainElementTypeIDs, 0));
				SelectedIndexToInternalLabelMap.Add(listBox1.Items.Count - 1,  text2);

				for (int sub = 0; sub < m_selectionSets.Count; sub++)
				{
					IModelingElement currentSelectionSet = m_selectionSets[sub];
					selectionSetId = currentSelectionSet.Id;
					args = new string[2];
					args[0] =  strAllDomainElements;
					args[1] = currentSelectionSet.Label;
					text1 = string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args);
					args = new string[2];
					args[0] =  multipleDomainElementsInternalLabel;
					args[1] = currentSelectionSet.Label;
					text2 = string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args);
					listBox1.Items.Add(text1);
					SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(listDomainElementTypeIDs, selectionSetId));
					SelectedIndexToInternalLabelMap.Add(listBox1.Items.Count - 1,  text2);
				}

			}
			string [] args2;
			for (int index = 0; index < m_domainElementManagers.Length; index++)
			{
				int id = this.m_domainElementManagers[index].DomainElementType().Id;
				IList<int> ids = new List<int>();
				ids.Add(id);
				args2 = new string[2];
				args2[0] = this.m_domainElementManagers[index].DomainElementType().Label;
				args2[1] = allElements;
				listBox1.Items.Add(string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args2));
				SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(ids, 0));
				args2= new string[2];
				args2[0] = this.m_domainElementManagers[index].DomainElementType().Label;
				args2[1] = allElements;
				// For single-type rows the internal label equals the shown text.
				SelectedIndexToInternalLabelMap.Add(listBox1.Items.Count - 1, string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args2));

				for (int sub = 0; sub < m_selectionSets.Count; sub++)
				{
					IModelingElement currentSelectionSet = m_selectionSets[sub];
					selectionSetId = currentSelectionSet.Id;
					args2 = new string[2];
					args2[0] = this.m_domainElementManagers[index].DomainElementType().Label;
					args2[1] = currentSelectionSet.Label;
					string text = string.Format(CultureInfo.InstalledUICulture, "{0}\\{1}", args2);
					listBox1.Items.Add(text);
					SelectedIndexToPairMap.Add(listBox1.Items.Count - 1, new Pair(ids, selectionSetId));
					SelectedIndexToInternalLabelMap.Add(listBox1.Items.Count - 1,  text);
				}
			}
		}

		/// <summary>
		/// Example with managers labelled A, B, C: the internal path becomes "A\B\C" and the IDs
		/// become [idA, idB, idC]. The display label starts as "A", and each further label is
		/// merged with the previous result through the localized template.
		/// </summary>
		private void GetDomainElementsLabelsAndSupportedTypeIDs(ref string strAllDomainElements, ref string multipleDomainElementsInternalLabel, ref IList<int> listDomainElementTypeIDs)
		{
			strAllDomainElements = string.Empty;
			multipleDomainElementsInternalLabel = string.Empty;
			string [] args;
			for (int index = 0; index < m_domainElementManagers.Length; index++)
			{
				args = new string [2];
				args[0] = strAllDomainElements;
				args[1] = m_domainElementManagers[index].DomainElementType().Label;
				string [] formatParameters = new string[2];
				formatParameters[0] = m_domainElementManagers[index].DomainElementType().Label;
				formatParameters[1] = TextManager.Current["loadbuilder.DomainLayerSelectionDialog.Label",args];
				string format;
				// The first type uses its own label ({0}); later types use the localized
				// combination ({1}).
				if (string.IsNullOrEmpty(strAllDomainElements))
				{
					format = "{0}";
				}
				else
				{
					format = "{1}";
				}
				strAllDomainElements = string.Format(CultureInfo.InstalledUICulture, format, formatParameters);

				args = new string[2];
				args[0] = multipleDomainElementsInternalLabel;
				args[1] = m_domainElementManagers[index].DomainElementType().Label;
				// The first label stands alone; later labels are appended after a backslash.
				if (string.IsNullOrEmpty(multipleDomainElementsInternalLabel))
				{
					format = "{1}";
				}
				else
				{
					format = "{0}\\{1}";
				}
				multipleDomainElementsInternalLabel = string.Format(CultureInfo.InstalledUICulture, format, args);
				listDomainElementTypeIDs.Add(m_domainElementManagers[index].DomainElementType().Id);
			}
		}



		private  bool IsMultipleDomainElementsAllowed
		{
			get
			{
				return m_isMultipleDomainElementsAllowed;
			}
		}

		/// <summary>
		/// Created on first use, so both list builders and the selection getters share one
		/// instance.
		/// </summary>
		private IDictionary<int, Pair>  SelectedIndexToPairMap
		{
			 get
			 {
				 if(m_dicSelectedIndexToPairMap == null)
				 {
					 m_dicSelectedIndexToPairMap = new Dictionary<int, Pair>();
				 }
				 return m_dicSelectedIndexToPairMap;
			 }
		}

		private IDictionary<int,string>  SelectedIndexToInternalLabelMap
		{
			 get
			 {
				 if(m_dicSelectedIndexToInternalLabelMap == null)
				 {
					 m_dicSelectedIndexToInternalLabelMap = new Dictionary<int, string>();
				 }
				 return m_dicSelectedIndexToInternalLabelMap;
			 }
		}

	}
}
