/*
 * Lets the user pick one selection set from a drop-down, for either an add or a remove action
 * chosen by the constructor flag. The constructor reads every element from the selection set
 * manager, skips those the form model reports as query selection sets, and wraps each of the rest
 * with its index in the manager's collection. Because the combo box sorts its entries by label,
 * SelectedSet returns that stored index rather than the entry's place in the list. The flag also
 * picks the window title, the label text and the help topic.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class AddToSelectionSetForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ComboBox comboBoxSelectionSets;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonHelp;
		/// <summary>
		/// Supplied by the caller; it must also implement IModelingElementManager, because the
		/// constructor casts it to read its elements.
		/// </summary>
		private Syrofen.Domain.ISelectionSetManager m_selectionSetManager;
		private System.Windows.Forms.Label labelAddTo;
		/// <summary>
		/// Selects the remove wording in InitializeText; it is assigned at the end of the
		/// constructor.
		/// </summary>
		private bool m_boolRemoveFrom = false;

		public AddToSelectionSetForm(Syrofen.Framework.Application.SyrofenFormModel aformModel, Syrofen.Domain.ISelectionSetManager selectionSetManager)
			: this(aformModel, selectionSetManager, false)
		{
		}

		public AddToSelectionSetForm(Syrofen.Framework.Application.SyrofenFormModel aformModel, Syrofen.Domain.ISelectionSetManager selectionSetManager, bool isRemoveFromSS):base(aformModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The form model passed to the base constructor must be an AddToSelectionSetFormModel,
			// otherwise this cast throws InvalidCastException.
			Syrofen.Framework.Application.AddToSelectionSetFormModel formModelSelectionSet = (Syrofen.Framework.Application.AddToSelectionSetFormModel) this.FormModel;

			m_selectionSetManager = selectionSetManager;
			ModelingElementCollection modelingElementCollection = ((Syrofen.Domain.IModelingElementManager) m_selectionSetManager).Elements();

			// intPosition is the index in the manager's collection, and each wrapper keeps it
			// because sorting reorders the entries. For example, elements A (0), query set Q (1)
			// and B (2) give the entries A→0 and B→2.
			for (int intPosition = 0; intPosition < modelingElementCollection.Count; intPosition++)
			{
				if (!formModelSelectionSet.IsQuerySelectionSet(modelingElementCollection[intPosition].Id))
					comboBoxSelectionSets.Items.Add(new SelectionSetElementWrapper(modelingElementCollection[intPosition], intPosition));
			}
			// With no eligible sets nothing is selected and OK is disabled, so SelectedSet has no
			// item to read.
			if (comboBoxSelectionSets.Items.Count > 0)
				comboBoxSelectionSets.SelectedIndex = 0;
			else
				buttonOK.Enabled = false;

			
			// The help topic differs between the add mode and the remove mode.
			if (!isRemoveFromSS)
			{
				InitializeHelpEx(buttonHelp, 89998.ToString(System.Globalization.CultureInfo.InvariantCulture));	
			}
			else
			{
				InitializeHelpEx(this.buttonHelp, "35126");							
			}

			m_boolRemoveFrom = isRemoveFromSS;
		}

		/// <summary>
		/// Returns the selected set's index in the manager's element collection, not its position
		/// in the sorted list. Reading it while nothing is selected throws NullReferenceException.
		/// </summary>
		public int SelectedSet
		{
			get
			{
				return ((SelectionSetElementWrapper) comboBoxSelectionSets.SelectedItem).Position;
			}
		}

		#region SyrofenForm Abstract Methods
		protected override void InitializeBindings()
		{
		}

		protected override void InitializeEvents()
		{
		}

		/// <summary>
		/// The title and label keys depend on m_boolRemoveFrom. The help button's text is looked up
		/// under the button's control name.
		/// </summary>
		protected override void InitializeText()
		{
			if(m_boolRemoveFrom)
			{
				this.Text = Syrofen.Support.Support.TextManager.Current["removeFromSelectionSet"];
				this.labelAddTo.Text = Syrofen.Support.Support.TextManager.Current["hfwff.removeFromGraph"];
			}
			else
			{
				this.Text = Syrofen.Support.Support.TextManager.Current["addToSelectionSet"];
				this.labelAddTo.Text = Syrofen.Support.Support.TextManager.Current["hfwff.AddToGraph"];
			}
			buttonCancel.Text = Syrofen.Support.Support.TextManager.Current["buttonCancel"];
			buttonOK.Text = Syrofen.Support.Support.TextManager.Current["buttonOk"];
			buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
		}

		#endregion SyrofenForm Abstract Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddToSelectionSetForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelAddTo = new System.Windows.Forms.Label();
            this.comboBoxSelectionSets = new System.Windows.Forms.ComboBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // labelAddTo
            // 
            resources.ApplyResources(this.labelAddTo, "labelAddTo");
            this.labelAddTo.Name = "labelAddTo";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAddTo, ((bool)(resources.GetObject("labelAddTo.ShowHelp"))));
            // 
            // comboBoxSelectionSets
            // 
            this.comboBoxSelectionSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSelectionSets, "comboBoxSelectionSets");
            this.comboBoxSelectionSets.Name = "comboBoxSelectionSets";
            this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxSelectionSets, ((bool)(resources.GetObject("comboBoxSelectionSets.ShowHelp"))));
            this.comboBoxSelectionSets.Sorted = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // AddToSelectionSetForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.comboBoxSelectionSets);
            this.Controls.Add(this.labelAddTo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddToSelectionSetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// A combo box entry that pairs a modeling element with its index in the manager's collection.
	/// </summary>
	public class SelectionSetElementWrapper
	{
		private Syrofen.Domain.IModelingElement m_element;
		private int m_position;

		public SelectionSetElementWrapper(Syrofen.Domain.IModelingElement element, int position)
		{
			m_element = element;
			m_position = position;
		}

		/// <summary>
		/// The combo box displays and sorts its entries by this text, so the list appears in label
		/// order.
		/// </summary>
		public override string ToString()
		{
			return m_element.Label;
		}

		public int Id
		{
			get
			{
				return m_element.Id;
			}
		}

		public int Position
		{
			get
			{
				return m_position;
			}
		}

		public string Label
		{
			get
			{
				return m_element.Label;
			}
		}
	}

}
