/*
 * Lets a user find domain elements by label and binds the chosen element's id to a choice field
 * definition. Clicking the button runs a label search, filters the hits by allowed element type
 * and fills the combo box with "id:  label" entries. Picking an entry writes its id into the bound
 * field definition and raises ResultsFound. RefreshControls goes the other way and reads the
 * field's current value back into the combo box. ChoiceFieldDefinition and DomainDataSetSearch
 * must both be set before this works, and the search object must also implement IDomainDataSet,
 * since it is cast to that type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;


namespace Syrofen.Framework.Windows.Forms.Components
{
	public class ElementSearchUserControl : System.Windows.Forms.UserControl
	{
        #region [Fields]
		private System.Windows.Forms.ComboBox comboBoxSearch;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.Label labelFieldLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components =null;
		
		private IDomainDataSetSearch m_domainDataSetSearch;
		private IChoiceFieldDefinition m_choiceFieldDefinition;
		/// <summary>
		/// Set while GetValue changes the selection from code, so that SelectedIndexChanged neither
		/// writes the value back to the field nor raises ResultsFound.
		/// </summary>
		private bool m_boolIsSettingValue;
		/// <summary>
		/// When null, IsValidElementTypeId accepts every element type.
		/// </summary>
		private HmIDCollection m_hmidElementTypeIds;
		#endregion

		/// <summary>
		/// Raised only after a selection from the list has written its id into the bound field; the
		/// search itself does not raise it.
		/// </summary>
		public event EventHandler ResultsFound;

		public ElementSearchUserControl()
		{
			InitializeComponent();
		}
		#region [Component Designer generated code]
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementSearchUserControl));
            this.comboBoxSearch = new System.Windows.Forms.ComboBox();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.labelFieldLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxSearch
            // 
            resources.ApplyResources(this.comboBoxSearch, "comboBoxSearch");
            this.comboBoxSearch.Name = "comboBoxSearch";
            this.comboBoxSearch.SelectedIndexChanged += new System.EventHandler(this.comboBoxSearch_SelectedIndexChanged);
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // labelFieldLabel
            // 
            resources.ApplyResources(this.labelFieldLabel, "labelFieldLabel");
            this.labelFieldLabel.Name = "labelFieldLabel";
            // 
            // ElementSearchUserControl
            // 
            this.Controls.Add(this.labelFieldLabel);
            this.Controls.Add(this.comboBoxSearch);
            this.Controls.Add(this.buttonSearch);
            this.Name = "ElementSearchUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

		#endregion

		/// <summary>
		/// Refreshes the controls - view, data values, on/off states.
		/// </summary>
        public void RefreshControls() {
            // While unbound this does nothing, so the controls keep their designer state.
            if(IsBound) {
                // A read-only field disables the combo box, and the button and both tab stops
                // follow the combo box's state.
                this.comboBoxSearch.Enabled = !this.BindingFieldDefinition.ReadOnly;
                this.buttonSearch.Enabled = comboBoxSearch.Enabled;
                this.comboBoxSearch.TabStop = comboBoxSearch.Enabled;
                this.buttonSearch.TabStop = comboBoxSearch.TabStop;
                this.GetValue();
            }
        }
        
        #region Properties
        /// <summary>
        /// This label control should be docked top.
        /// </summary>
        public Label FieldLabel {
            get {
                return this.labelFieldLabel;
            }
        }

        public ComboBox ActiveInputControl {
            get {
                return this.comboBoxSearch;
            }
        }

        public Button ExtraEditButton {
            get {
                return this.buttonSearch;
            }
        }

        public IChoiceFieldDefinition ChoiceFieldDefinition {
            get {
                return this.m_choiceFieldDefinition;
            }
            set {
                this.m_choiceFieldDefinition = value;

                // Reads FormLabel through the cast in BindingFieldDefinition, so assigning an
                // object that does not implement IBindingFieldDefinition throws here.
                if(value != null) {
                    this.labelFieldLabel.Text = this.BindingFieldDefinition.FormLabel;
                }
            }
        }

        public IDomainDataSetSearch DomainDataSetSearch {
            get {
                return m_domainDataSetSearch;
            }
            set {
                m_domainDataSetSearch = value;
            }
        }

        public HmIDCollection ValidElementTypeIds {
            get {
                return m_hmidElementTypeIds;
            }
            set {
                m_hmidElementTypeIds = value;
            }
        }

        #endregion
        #region Methods
        private void Search(string label) {

            // The progress form is shown before the lookup and closed in the finally block, so it
            // also goes away when the search throws.
            ProcessAnimationForm frmAnimation = new ProcessAnimationForm(null, TextManager.Current["ComboboxSearch"]);
            frmAnimation.Show();
            frmAnimation.Refresh();
            
            Cursor.Current = Cursors.WaitCursor;


            try {
                // Unlike the other paths, this does not check IsBound, so DomainDataSetSearch must
                // already be set when the button is clicked.
                HmIDCollection idCol = DomainDataSetSearch.GetDomainElementIDsForLabel(label, true);
                // Fetches the labels for all matched ids in one GetValues call instead of once per
                // element.
                IField field = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                IHmIDToObjectDictionary dict = (IHmIDToObjectDictionary)field.GetValues(idCol);
                IHmIDToObjectDictionaryEnumerator enumerator = dict.GetEnumerator();

                // The old items are cleared only after the lookup succeeds, so a failed search
                // leaves the previous list in place.
                this.comboBoxSearch.Items.Clear();

                while(enumerator.MoveNext()) {
                    if(IsValidElementTypeId(enumerator.Int32Key)) {
                        // The display text is the id, a colon, two spaces and the label, so id 42
                        // with label "Pump" shows as "42:  Pump". The entry's Value holds the int
                        // id, which HasItem and SetValue rely on.
                        DictionaryEntryEx entry = new DictionaryEntryEx(enumerator.Int32Key.ToString(CultureInfo.InvariantCulture) + ":  " + enumerator.Value,
                                                      enumerator.Int32Key, DictionaryEntryExStringType.Key);
                        this.comboBoxSearch.Items.Add(entry);
                    }
                }
            } 
            finally {
                frmAnimation.Close();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Looks up the type of element id through DomainDataSet, then checks whether that type id
        /// is in ValidElementTypeIds.
        /// </summary>
        private bool IsValidElementTypeId(int id) {
            if(ValidElementTypeIds != null) {
                int typeID = this.DomainDataSet.DomainElementTypeID(id);
                if(ValidElementTypeIds.IndexOf(typeID) > -1) {
                    return true;
                }
                else {
                    return false;
                }
            }
            else {
                return true;
            }            
        }

        private void OnResultsFound() {
            if(ResultsFound != null) {
                ResultsFound(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Output from the view.
        /// </summary>
        private void GetValue() {
            if(this.IsBound) {
                IField labelField = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                // A non-null value must be a boxed int, because the cast below throws for any
                // other type.
                object value = this.BindingFieldDefinition.Value;

                if( (value != null) && (value != DBNull.Value) ) {
                    try {
                        // Raised before SelectedIndex changes so that the resulting
                        // SelectedIndexChanged event is ignored, and reset in finally even if the
                        // label lookup throws.
                        this.IsSettingValue = true;
                        int id = (int)value;
                        string lbl = (string)labelField.GetValue(id);
                        DictionaryEntryEx entry = new DictionaryEntryEx(id.ToString(CultureInfo.InvariantCulture) + ":  " + lbl, id, DictionaryEntryExStringType.Key);
                        
                        // Items are matched by id, not by display text, so an element whose label
                        // changed is still found.
                        if(this.HasItem(entry) == false) {
                            this.comboBoxSearch.Items.Add(entry);
                            this.comboBoxSearch.SelectedIndex = 0;
                            this.comboBoxSearch.Text = id.ToString(CultureInfo.InvariantCulture) + ":  " + lbl;
                        }
                        else {
                            this.comboBoxSearch.SelectedIndex = this.GetEntryIndex(entry);
                            this.comboBoxSearch.Text = id.ToString(CultureInfo.InvariantCulture) + ":  " + lbl;
                        }
                    }
                    finally {
                        this.IsSettingValue = false;
                    }
                }
                else {
                    // A null or DBNull value empties both the list and the edit text.
                    this.comboBoxSearch.Items.Clear();
                    this.comboBoxSearch.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Input to the view.
        /// </summary>
        private void SetValue() {
            if(this.IsBound) {
                object selectedObject = comboBoxSearch.SelectedItem;

                // Accepts both DictionaryEntryEx and plain DictionaryEntry items. With no
                // selection, or an item of another type, the field value stays unchanged.
                if(selectedObject is DictionaryEntryEx) {
                    DictionaryEntryEx entry = (DictionaryEntryEx)selectedObject;
                    this.BindingFieldDefinition.Value = entry.Value;
                    // The entry's Key is its display string, so the edit text matches the list
                    // text.
                    comboBoxSearch.Text = (string)entry.Key;
                }
                else if(selectedObject is DictionaryEntry) {
                    DictionaryEntry entry = (DictionaryEntry)selectedObject;
                    this.BindingFieldDefinition.Value = entry.Value;
                    comboBoxSearch.Text = (string)entry.Key;
                }
            }
        }

        /// <summary>
        /// Compares the int ids held in Value. It assumes every item in the list is a
        /// DictionaryEntryEx, because the cast below throws otherwise.
        /// </summary>
        private bool HasItem(DictionaryEntryEx entry) {
            for(int index = 0; index < this.comboBoxSearch.Items.Count; index++) {
                DictionaryEntryEx itemEntry = (DictionaryEntryEx)this.comboBoxSearch.Items[index];

                if( (int)itemEntry.Value == (int)entry.Value ) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same id match as HasItem and returns -1 when nothing matches. GetValue calls it
        /// only after HasItem has found a match.
        /// </summary>
        private int GetEntryIndex(DictionaryEntryEx entry) {
            for(int index = 0; index < this.comboBoxSearch.Items.Count; index++) {
                DictionaryEntryEx itemEntry = (DictionaryEntryEx)this.comboBoxSearch.Items[index];

                if( (int)itemEntry.Value == (int)entry.Value ) {
                    return index;
                }
            }

            return -1;
        }

        #endregion
        #region Utility Properties
        private IBindingFieldDefinition BindingFieldDefinition {
            get {
                return (IBindingFieldDefinition)this.ChoiceFieldDefinition;
            }
        }

        private bool IsBound {
            get {
                // Both the field definition and the search object are needed: the first supplies
                // and receives the value, the second supplies element labels and types.
                return ( (this.ChoiceFieldDefinition != null) && (this.DomainDataSetSearch != null) );
            }
        }

        private IDomainDataSet DomainDataSet {
            get {
                // The search object also serves as the data set, so it must implement
                // IDomainDataSet or every use of this property throws.
                return (IDomainDataSet)this.DomainDataSetSearch;
            }
        }

        private bool IsSettingValue {
            get {
                return m_boolIsSettingValue;
            }
            set {
                m_boolIsSettingValue = value;
            }
        }

        #endregion
        #region Managed Events
        private void comboBoxSearch_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Selections made by GetValue are skipped, so only selections made by the user update
            // the field and notify listeners.
            if( (this.IsBound) && (this.IsSettingValue == false) ) {
                this.SetValue();
                this.OnResultsFound();
            }
        }
        #endregion

		private void buttonSearch_Click(object sender, System.EventArgs e) {
			// Searches with whatever text is in the edit box, which can be typed text or a
			// previous "id:  label" entry. The caret then moves to the end of the text.
			this.Search(this.comboBoxSearch.Text);
			this.comboBoxSearch.SelectionStart = this.comboBoxSearch.Text.Length;
		}
	}
}
