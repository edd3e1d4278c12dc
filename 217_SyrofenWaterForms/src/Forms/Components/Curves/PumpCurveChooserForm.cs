/*
 * A modal dialog that lets the user choose which pump curves to plot (head, efficiency, both or
 * none) and whether to plot them for the current time or for a checked set of result time steps.
 * The constructor stores the data set and numeric presentation manager before the controls are
 * built, and InitializeBindings later uses them to fill the time list through
 * NewTimeListViewModel. The three read-only properties compute their values from the control state
 * each time they are read. The OK button closes the dialog with an OK result, and DisposeEvents
 * unbinds the time list after the base cleanup.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
   #region PumpCurveChooserForm Class 

   //==========================================================
   // PumpCurveChooserForm
   // 
   /// <summary>
   /// This class is the user interface for declaring what plot
   /// should be shown in the plot control.
   /// </summary>
   // 
   //=========================================================
   public class PumpCurveChooserForm : SyrofenForm
   {
      #region Constructors
      
      public PumpCurveChooserForm(IDomainDataSet domainDataSet, NumericPresentationManager npm)
         :base()
      {
         // NewTimeListViewModel reads these two fields when the bindings are set up, so they must
         // be assigned before binding happens.
         m_domainDataSet = domainDataSet;
         m_npm = npm;
         InitializeComponent();
      }
      
      #endregion

      #region Properties

      //==========================================================
      // SelectedPumpCurve Property
      // 
      /// <summary>
      /// Gets the property which describes the type
      /// of pump curve to plot.
      /// </summary>
      //=========================================================
      public PumpCurve SelectedPumpCurve
      {
         get
         {
            // Starting from None means the property returns None when both boxes are unchecked.
            // With head checked and efficiency unchecked it returns Head. Because the designer
            // checks both boxes, the untouched dialog yields Both.
            PumpCurve selectedCurve = PumpCurve.None; ;
            if( checkBoxHead.Checked || checkBoxEfficiency.Checked )
            {
               if( checkBoxHead.Checked && checkBoxEfficiency.Checked )
               {
                  selectedCurve = PumpCurve.Both;
               }
               else if( checkBoxHead.Checked )
               {
                  selectedCurve = PumpCurve.Head;
               }
               else if( checkBoxEfficiency.Checked )
               {
                  selectedCurve = PumpCurve.Efficiency;
               }
            }
            return selectedCurve;
         }
      }
      
      //==========================================================
      // TimeMode Property
      // 
      /// <summary>
      /// Gets whether the pump curve should be for the
      /// current time or all selected times.
      /// </summary>
      //=========================================================
      public PlotTimeMode TimeMode
      {
         get
         {
            PlotTimeMode timeMode = PlotTimeMode.CurrentTime;
            // Index 0 is the current-time entry of m_timeChoices. Any other index, including -1
            // when nothing is selected, maps to SelectedTimes.
            if( comboBoxCurveType.SelectedIndex != 0 )
            {
               timeMode = PlotTimeMode.SelectedTimes;
            }
            return timeMode;
         }
      }

      //==========================================================
      // SelectedTimes Property
      // 
      /// <summary>
      /// Gets the time steps to be plotted, if any.
      /// </summary>
      //=========================================================
      public System.Collections.IDictionary SelectedTimes
      {
         get 
         { 
            // CheckedIndices and CheckedItems list the checked items in the same order, so
            // position i pairs an item's list index with its text. For example, checking items 2
            // and 5 gives the keys 2 and 5 mapped to those items' texts. When nothing is checked,
            // the result is an empty table. The table is filled even while the list is disabled.
            int length = listViewControlTimes.ListView.CheckedIndices.Count;
            System.Collections.IDictionary selectedTimes = new System.Collections.Hashtable( length );
            for( int i = 0; i < length; i++ )
            {
               selectedTimes[listViewControlTimes.ListView.CheckedIndices[i]] = listViewControlTimes.ListView.CheckedItems[i].Text;
            }
            return selectedTimes;
         }
      }
      #endregion

      //==========================================================
      // InitializeBindings 
      // 
      /// <summary>
      /// Initializes the databindings for this dialog box.
      /// </summary>
      //=========================================================
      protected override void InitializeBindings()
      {
         // The order of m_timeChoices fixes the meaning of the combo indices that TimeMode and the
         // enable handler test.
         comboBoxCurveType.DataSource = m_timeChoices;
         listViewControlTimes.ListViewModel = NewTimeListViewModel();
         listViewControlTimes.BindToListViewModel();
         // The column is only available once the model has been bound, so the width is set after
         // BindToListViewModel.
         listViewControlTimes.ListView.Columns[0].Width = 100;

         // Only the first selected item is deselected. This leaves the list without that initial
         // highlight.
         if (listViewControlTimes.ListView.SelectedIndices.Count > 0)
            listViewControlTimes.ListView.Items[listViewControlTimes.ListView.SelectedIndices[0]].Selected = false;
      }

      //==========================================================
      // InitializeText 
      // 
      /// <summary>
      /// Initializes the text for this dialog box.
      /// </summary>
      //=========================================================
      protected override void InitializeText()
      {
         // Every caption is looked up by key from the current TextManager.
         this.Text = TextManager.Current["pumpCurveTitle"];
         groupBox1.Text = TextManager.Current["curveChoices"];
         buttonOK.Text = TextManager.Current["buttonOK"];
         checkBoxHead.Text = TextManager.Current["head"];
         checkBoxEfficiency.Text = TextManager.Current["efficiency"];
      }

      //==========================================================
      // DisposeEvents 
      // 
      /// <summary>
      /// Disposes of the events for this dialog box.
      /// </summary>
      //=========================================================
      protected override void DisposeEvents()
      {
         // The list view is unbound from its model only after the base class has disposed of its
         // own events.
         base.DisposeEvents ();
         listViewControlTimes.UnbindToListViewModel(); 
      }

      //==========================================================
      // buttonOK_Click
      // 
      /// <summary>
      /// Sets the DialogResult to be OK and closes the dialog.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="e">The event arguments.</param>
      //=========================================================
      private void buttonOK_Click(object sender, System.EventArgs e) 
      {
         // The Cancel button needs no handler, because the designer gives it a Cancel dialog
         // result and makes it the form's CancelButton.
         this.DialogResult = DialogResult.OK;
         this.Close();
      }

      //==========================================================
      // comboBoxCurveType_SelectedIndexChanged
      // 
      /// <summary>
      /// Enables or disables the time list based on the user's
      /// selected curve type.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="e">The event arguments.</param>
      //=========================================================
      private void comboBoxCurveType_SelectedIndexChanged(object sender, System.EventArgs e) 
      {
         // Index 0 means current time, so the checked times list does not apply and is disabled.
         // Any other index enables it.
         if( comboBoxCurveType.SelectedIndex == 0 )
         {
            listViewControlTimes.Enabled = false;
         }
         else
         {
            listViewControlTimes.Enabled = true;
         }
      }

      //==========================================================
      // NewTimeListViewModel
      // 
      /// <summary>
      /// Produces a new time list view model for the data context.
      /// </summary>
      /// <returns>A list of the name value pairs for the results
      /// time steps.</returns>
      //=========================================================
      private IListViewEditorModel NewTimeListViewModel()
      {
         // Each call builds a new model over the results times of m_domainDataSet, formatted
         // through m_npm.
         return new MultipleSelectTimeRangeListViewEditorModel( new ResultsTimeListManager( m_domainDataSet ), m_npm );
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Both check boxes start checked, Enter triggers buttonOK, and Escape triggers buttonCancel.
      /// Layout and text come from the form's resources, and some of that text is then replaced by
      /// InitializeText.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpCurveChooserForm));
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.comboBoxCurveType = new System.Windows.Forms.ComboBox();
         this.checkBoxEfficiency = new System.Windows.Forms.CheckBox();
         this.checkBoxHead = new System.Windows.Forms.CheckBox();
         this.buttonOK = new System.Windows.Forms.Button();
         this.listViewControlTimes = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
         this.buttonCancel = new System.Windows.Forms.Button();
         this.groupBox1.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.comboBoxCurveType);
         this.groupBox1.Controls.Add(this.checkBoxEfficiency);
         this.groupBox1.Controls.Add(this.checkBoxHead);
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
         this.groupBox1.TabStop = false;
         // 
         // comboBoxCurveType
         // 
         this.comboBoxCurveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxCurveType.FormattingEnabled = true;
         resources.ApplyResources(this.comboBoxCurveType, "comboBoxCurveType");
         this.comboBoxCurveType.Name = "comboBoxCurveType";
         this.comboBoxCurveType.SelectedIndexChanged += new System.EventHandler(this.comboBoxCurveType_SelectedIndexChanged);
         // 
         // checkBoxEfficiency
         // 
         resources.ApplyResources(this.checkBoxEfficiency, "checkBoxEfficiency");
         this.checkBoxEfficiency.Checked = true;
         this.checkBoxEfficiency.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxEfficiency.Name = "checkBoxEfficiency";
         this.checkBoxEfficiency.UseVisualStyleBackColor = true;
         // 
         // checkBoxHead
         // 
         resources.ApplyResources(this.checkBoxHead, "checkBoxHead");
         this.checkBoxHead.Checked = true;
         this.checkBoxHead.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxHead.Name = "checkBoxHead";
         this.checkBoxHead.UseVisualStyleBackColor = true;
         // 
         // buttonOK
         // 
         resources.ApplyResources(this.buttonOK, "buttonOK");
         this.buttonOK.Name = "buttonOK";
         this.buttonOK.UseVisualStyleBackColor = true;
         this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
         // 
         // listViewControlTimes
         // 
         resources.ApplyResources(this.listViewControlTimes, "listViewControlTimes");
         this.listViewControlTimes.BackColor = System.Drawing.SystemColors.Window;
         this.listViewControlTimes.ListViewLargeImageList = null;
         this.listViewControlTimes.ListViewModel = null;
         this.listViewControlTimes.ListViewSmallImageList = null;
         this.listViewControlTimes.Name = "listViewControlTimes";
         this.listViewControlTimes.OverrideDoubleClick = false;
         this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTimes, ((bool)(resources.GetObject("listViewControlTimes.ShowHelp"))));
         // 
         // buttonCancel
         // 
         resources.ApplyResources(this.buttonCancel, "buttonCancel");
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonCancel.Name = "buttonCancel";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
         this.buttonCancel.UseVisualStyleBackColor = true;
         // 
         // PumpCurveChooserForm
         // 
         this.AcceptButton = this.buttonOK;
         this.CancelButton = this.buttonCancel;
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.listViewControlTimes);
         this.Controls.Add(this.buttonOK);
         this.Controls.Add(this.groupBox1);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PumpCurveChooserForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion

      /// <summary>
      /// This initializer runs before the constructor body, so TextManager.Current must already be
      /// usable when the form is created. Entry 0 is the current-time choice and entry 1 the
      /// selected-times choice.
      /// </summary>
      private string[] m_timeChoices = new string[] 
      { 
         TextManager.Current["currentTime"], 
         TextManager.Current["selectedTimes"] 
      };

      /// <summary>
      /// These are set once in the constructor and are used only to build the time list model.
      /// </summary>
      private IDomainDataSet m_domainDataSet;
      private NumericPresentationManager m_npm;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.Button buttonOK;
      private System.Windows.Forms.CheckBox checkBoxEfficiency;
      private System.Windows.Forms.CheckBox checkBoxHead;
      private System.Windows.Forms.ComboBox comboBoxCurveType;
      private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlTimes;
      private Button buttonCancel;
   }

   #endregion
}
