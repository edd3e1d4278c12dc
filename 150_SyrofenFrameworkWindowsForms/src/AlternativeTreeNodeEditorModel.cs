/*
 * A property grid model for one alternative that shows three fields, id, label and notes, each
 * bound to the IAlternative. The notes field carries an extra ellipsis command that opens a modal
 * notes editor and puts the earlier value back if the dialog is cancelled. The model always
 * reports Count 1, Position 0 and not dirty. Its add, commit, remove and edit-transaction members
 * do nothing, and it refuses new, edit and remove.
 */
using Syrofen.Framework.Dialogs;
using System;using System.Collections.Generic;using System.Text;using Syrofen.Framework.Adapting;using Syrofen.Framework.Application;using Syrofen.Framework.EditorModel;using Syrofen.Framework.Manager;using Syrofen.Framework.Support;using Syrofen.Framework.Windows.Forms.Components;using Syrofen.Framework.Windows.Forms.Forms;using Syrofen.Framework.Windows.Forms.Library;using Syrofen.Support.Support;using Syrofen.Domain;namespace Syrofen.Framework.Windows.Forms.Adapting{[System.ComponentModel.TypeConverter(typeof(ElementEditorModelTypeConverter))]public class AlternativeTreeNodeEditorModel:ElementEditorModelBase,IPropertyGridEditorModel{private IAlternative alternative;private int m_intNotesFieldIndex=-1;public AlternativeTreeNodeEditorModel(IAlternative alternative):base("AlternativeTreeNodeEditorModel",null){this.alternative=alternative;
InitializeFieldDefinitions();}
#region Trivial Properties and Methods

        /// <summary>
        /// There is always exactly one item, so the position is fixed at 0 and assignments are
        /// discarded.
        /// </summary>
        public override int Position {
            get {
                return 0;
            }
            set {
            }
        }
        public int AlternativeId{get{return Alternative.Id;}}public string AlternativeLabel{get{return Alternative.Label;}}protected override string LabelKey{get{return "AlternativeTreeNodeEditorModel";}}
#endregion
#region FieldDefinitions

        /// <summary>
        /// The notes index is taken right after the notes definition is added, so EditNotes later
        /// finds that definition even if the list held entries beforehand.
        /// </summary>
        protected override void InitializeFieldDefinitions(){Syrofen.Support.Support.IField idField=new AlternativeIdField(Alternative);FieldDefinitionBase idFieldDefinition=new AlternativeIdFieldDefinition(idField,"AlternativeIdField",true,TextManager.Current["AlternativeIdField"]);FieldDefinitions.Add(idFieldDefinition);Syrofen.Support.Support.IField labelField=new AlternativeField(alternative);FieldDefinitionBase labelFieldDefinition=new AlternativeFieldDefinition(labelField,"Label",false,TextManager.Current["Label"]);FieldDefinitions.Add(labelFieldDefinition);IField notesField=new AlternativeNotesField(Alternative);FieldDefinitions.Add(new AlternativeFieldDefinition(notesField,"Notes",false,TextManager.Current["Notes"]));m_intNotesFieldIndex=FieldDefinitions.Count-1;((IFieldDefinition)FieldDefinitions[m_intNotesFieldIndex]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["ellipsis"],new SimpleCommand(new CommandDelegate(EditNotes))));}
        protected override bool IsEditStatusModified(){return false;}
        /// <summary>
        /// The old value is captured before the dialog opens, because the form model is given this
        /// model and the field may change while it is open. Only Cancel restores that value, and
        /// the form is disposed afterwards either way.
        /// </summary>
        private void EditNotes(){object objectOld=((AlternativeFieldDefinition)FieldDefinitions[m_intNotesFieldIndex]).Value;NotesFieldEditorFormModel model=new NotesFieldEditorFormModel(null,this);NotesFieldEditorForm form=new NotesFieldEditorForm(model);
System.Windows.Forms.DialogResult result=FormLibrary.ShowDialog(form);if(result==System.Windows.Forms.DialogResult.Cancel){// put back the original value only for cancel
((AlternativeFieldDefinition)FieldDefinitions[m_intNotesFieldIndex]).Value=objectOld;}form.Dispose();}
#endregion
#region General

        private IAlternative Alternative {
            get {
                return alternative; 
            }
        }
#endregion
#region ICommitModel Members

        public bool AllowNew {
            get {
                return false;
            }
        }
        /// <summary>
        /// A fixed count of 1 matches the single alternative this model wraps.
        /// </summary>
        public int Count {
            get {
                return 1;
            }
        }
        public bool AllowRemove {
            get {
                return false;
            }
        }
        /// <summary>
        /// Nothing is added; 0 is returned regardless.
        /// </summary>
        public int AddNew() {
            return 0;
        }
        public bool AllowEdit {
            get {
                return false;
            }
        }
        public void RemoveIndices(System.Collections.IList aindices) {
        }
        /// <summary>
        /// Writes nothing and returns 0.
        /// </summary>
        public int Commit() {
            return 0;
        }

        #endregion

        #region IEditorModel Members


        /// <summary>
        /// Always false, consistent with IsEditStatusModified also reporting no changes.
        /// </summary>
        public bool IsDirty {
            get {
                return false;
            }
        }


        #endregion
        #region IEditableObject Members

        public void EndEdit() {
        }
        public void CancelEdit() {}
        public void BeginEdit() {}

        #region IPropertyGridEditorModel Members

        /// <summary>
        /// Empty but virtual, so a subclass can react when the grid switches element ids.
        /// </summary>
        public virtual void UpdateElementID(int id) {
        }
        public System.Collections.IList FilteredFieldDefinitions() {
            return FieldDefinitions;
        }
        #endregion

        #endregion
    }
}
