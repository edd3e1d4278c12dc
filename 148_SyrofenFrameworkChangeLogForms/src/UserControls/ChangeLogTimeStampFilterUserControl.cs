using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    /// <summary>
    /// Time-stamp filter panel: either the changes of the last N minutes, hours, days, weeks,
    /// months or years, or those between a start and a stop time (the stop time now unless a
    /// custom one is used). The fields write through to the filter element as they are edited.
    /// </summary>
    public class ChangeLogTimeStampFilterUserControl : ChangeLogFilterUserControlBase
    {
        #region Constructors

        public ChangeLogTimeStampFilterUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods

        public override void CommitUserControl()
        {
            if (ShouldCommit())
            {
                EditorModel.Commit();
            }
        }

        public override void RefreshUserControl()
        {
            if (IsLoaded)
            {
                RefreshBoundControls();
            }
        }

        #endregion

        #region Protected methods

        protected override void InitializeBindings()
        {
            fieldDefinitionControlLastDateValue.FieldDefinition = (IBindingFieldDefinition)EditorModel.FieldDefinitionNamed("LastDateValue");
            fieldDefinitionControlLastDateType.FieldDefinition = (IBindingFieldDefinition)EditorModel.FieldDefinitionNamed("LastDateType");
            fieldDefinitionControlStartTime.FieldDefinition = (IBindingFieldDefinition)EditorModel.FieldDefinitionNamed("StartTime");
            fieldDefinitionControlStopTime.FieldDefinition = (IBindingFieldDefinition)EditorModel.FieldDefinitionNamed("StopTime");
            fieldDefinitionControlUseCustomStopTime.FieldDefinition = (IBindingFieldDefinition)EditorModel.FieldDefinitionNamed("UseCustomStopTime");
        }

        protected override void InitializeEvents()
        {
            radioButtonLast.CheckedChanged += radioButton_CheckedChanged;
            radioButtonBetween.CheckedChanged += radioButton_CheckedChanged;
            EditorModel.ItemsChanged += EditorModel_ItemsChanged;
        }

        protected override void DisposeEvents()
        {
            radioButtonLast.CheckedChanged -= radioButton_CheckedChanged;
            radioButtonBetween.CheckedChanged -= radioButton_CheckedChanged;
            EditorModel.ItemsChanged -= EditorModel_ItemsChanged;
        }

        protected override void InitializeText()
        {
            radioButtonLast.Text = TextManager.Current[radioButtonLast.Name];
            radioButtonBetween.Text = TextManager.Current[radioButtonBetween.Name];
            fieldDefinitionControlLastDateValue.FieldLabel.Text = TextManager.Current["LastDateValue"];
            fieldDefinitionControlLastDateType.FieldLabel.Text = TextManager.Current["LastDateType"];
            fieldDefinitionControlStartTime.FieldLabel.Text = TextManager.Current["StartTime"];
            fieldDefinitionControlStopTime.FieldLabel.Text = TextManager.Current["StopTime"];
            fieldDefinitionControlUseCustomStopTime.FieldLabel.Text = TextManager.Current["UseCustomStopTime"];
        }

        protected override void RefreshBoundControls()
        {
            bool between = (DateFilterType)EditorModel.BindingFieldDefinitionNamed("DateFilterType").Value == DateFilterType.Between;
            radioButtonBetween.Checked = between;
            radioButtonLast.Checked = !between;
            fieldDefinitionControlLastDateValue.Enabled = !between;
            fieldDefinitionControlLastDateType.Enabled = !between;
            fieldDefinitionControlStartTime.Enabled = between;
            fieldDefinitionControlUseCustomStopTime.Enabled = between;
            fieldDefinitionControlStopTime.Enabled = between && (bool)EditorModel.BindingFieldDefinitionNamed("UseCustomStopTime").Value;

            fieldDefinitionControlLastDateValue.RefreshControls();
            fieldDefinitionControlLastDateType.RefreshControls();
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlStopTime.RefreshControls();
            fieldDefinitionControlUseCustomStopTime.RefreshControls();
        }

        #endregion

        #region Private members

        private ChangeLogFilterEditorModelBase EditorModel
        {
            get { return ChangeLogFilterUserControlModel.ChangeLogFilterEditorModel; }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            if (!radioButton.Checked)
            {
                return;
            }

            DateFilterType dateFilterType = radioButton == radioButtonBetween ? DateFilterType.Between : DateFilterType.Last;
            IBindingFieldDefinition field = EditorModel.BindingFieldDefinitionNamed("DateFilterType");
            if ((DateFilterType)field.Value != dateFilterType)
            {
                field.Value = dateFilterType;
                RefreshBoundControls();
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Modified, new ArrayList()));
            }
        }

        private void EditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls();
            OnItemsChanged(e);
        }

        #endregion

        #region Designer

        private RadioButton radioButtonLast;
        private RadioButton radioButtonBetween;
        private FieldDefinitionControl fieldDefinitionControlLastDateValue;
        private FieldDefinitionControl fieldDefinitionControlLastDateType;
        private FieldDefinitionControl fieldDefinitionControlStartTime;
        private FieldDefinitionControl fieldDefinitionControlUseCustomStopTime;
        private FieldDefinitionControl fieldDefinitionControlStopTime;

        private void InitializeComponent()
        {
            this.radioButtonLast = new System.Windows.Forms.RadioButton();
            this.radioButtonBetween = new System.Windows.Forms.RadioButton();
            this.fieldDefinitionControlLastDateValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlLastDateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStartTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlUseCustomStopTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStopTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.SuspendLayout();
            this.radioButtonLast.Location = new System.Drawing.Point(6, 6);
            this.radioButtonLast.Name = "radioButtonLast";
            this.radioButtonLast.Size = new System.Drawing.Size(200, 20);
            this.radioButtonLast.TabIndex = 0;
            this.fieldDefinitionControlLastDateValue.Location = new System.Drawing.Point(20, 30);
            this.fieldDefinitionControlLastDateValue.Name = "fieldDefinitionControlLastDateValue";
            this.fieldDefinitionControlLastDateValue.Size = new System.Drawing.Size(186, 24);
            this.fieldDefinitionControlLastDateValue.LabelWidthPercent = 40;
            this.fieldDefinitionControlLastDateValue.TabIndex = 1;
            this.fieldDefinitionControlLastDateType.Location = new System.Drawing.Point(20, 58);
            this.fieldDefinitionControlLastDateType.Name = "fieldDefinitionControlLastDateType";
            this.fieldDefinitionControlLastDateType.Size = new System.Drawing.Size(186, 24);
            this.fieldDefinitionControlLastDateType.LabelWidthPercent = 40;
            this.fieldDefinitionControlLastDateType.TabIndex = 2;
            this.radioButtonBetween.Location = new System.Drawing.Point(6, 92);
            this.radioButtonBetween.Name = "radioButtonBetween";
            this.radioButtonBetween.Size = new System.Drawing.Size(200, 20);
            this.radioButtonBetween.TabIndex = 3;
            this.fieldDefinitionControlStartTime.Location = new System.Drawing.Point(20, 116);
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.Size = new System.Drawing.Size(186, 24);
            this.fieldDefinitionControlStartTime.LabelWidthPercent = 40;
            this.fieldDefinitionControlStartTime.TabIndex = 4;
            this.fieldDefinitionControlUseCustomStopTime.Location = new System.Drawing.Point(20, 144);
            this.fieldDefinitionControlUseCustomStopTime.Name = "fieldDefinitionControlUseCustomStopTime";
            this.fieldDefinitionControlUseCustomStopTime.Size = new System.Drawing.Size(186, 24);
            this.fieldDefinitionControlUseCustomStopTime.LabelWidthPercent = 40;
            this.fieldDefinitionControlUseCustomStopTime.TabIndex = 5;
            this.fieldDefinitionControlStopTime.Location = new System.Drawing.Point(20, 172);
            this.fieldDefinitionControlStopTime.Name = "fieldDefinitionControlStopTime";
            this.fieldDefinitionControlStopTime.Size = new System.Drawing.Size(186, 24);
            this.fieldDefinitionControlStopTime.LabelWidthPercent = 40;
            this.fieldDefinitionControlStopTime.TabIndex = 6;
            this.Controls.Add(this.radioButtonLast);
            this.Controls.Add(this.fieldDefinitionControlLastDateValue);
            this.Controls.Add(this.fieldDefinitionControlLastDateType);
            this.Controls.Add(this.radioButtonBetween);
            this.Controls.Add(this.fieldDefinitionControlStartTime);
            this.Controls.Add(this.fieldDefinitionControlUseCustomStopTime);
            this.Controls.Add(this.fieldDefinitionControlStopTime);
            this.Name = "ChangeLogTimeStampFilterUserControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
