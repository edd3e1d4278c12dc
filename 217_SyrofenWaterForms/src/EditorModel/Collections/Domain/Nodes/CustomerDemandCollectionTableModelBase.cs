/*
 * Abstract base for customer demand tables that defer per-customer edits. AddUndoAction keeps, for
 * each customer id and field, the value held before the first edit and the latest new value.
 * CommitEdits commits the table and turns the queued edits into one composite undo step.
 * CancelEdits writes the first values back. Rows cannot be added, removed, sorted or reordered.
 * Choice lists for customers and patterns are built here for subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Collections.Domain.Nodes;
using Syrofen.Water.Forms.Support.Domain;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public abstract class CustomerDemandCollectionTableModelBase : CollectionElementTableEditorModelBase, ICustomerCollectionTableModel
    {
        public abstract int CustomerIDAt(int position);

        public CustomerDemandCollectionTableModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
            // Keyed by customer id. Each entry maps a field to a pair whose Key is the original
            // value and whose Value is the newest value.
            CustomerEdits = new Dictionary<int, CustomerCollectionEdit>();
        }

        public void CommitEdits()
        {
            CommitChanges = true;
            Commit();

            // With no queued edits, nothing is added to the undo manager.
            if(CustomerEdits.Count > 0)
            {
                UndoManager undoManager = CurrentProject.UndoManager;
                // The undo description uses the table's Name resource and the label of the element
                // that owns the collection.
                CompositeUndoableAction compositeAction = undoManager.NewCompositeUndoableAction(TextManager.Current["EditDemandInfo", TextManager.Current[Name], GetLabel(((CustomerCollectionFieldListManagerBase)CollectionFieldListManager).ElementId)]);
                
                
                foreach (KeyValuePair<int, CustomerCollectionEdit> edit in CustomerEdits)
                {
                    foreach (KeyValuePair<IField, KeyValuePair<object, object>> fieldValues in edit.Value.FieldValues)
                    {
                        ((IEditField)fieldValues.Key).SetValue(edit.Key, fieldValues.Value.Key);
                        UndoableDomainFieldModifiedAction undoAction = new UndoableDomainFieldModifiedAction((int)DomainElementType.IdahoDemandNodeElementManager, edit.Value.CustomerID, fieldValues.Key as IEditField, fieldValues.Value.Value, DomainApplicationModel.DomainElementEventChannel, CurrentProject);
                        undoAction.DoAction(compositeAction);
                    }
                }
                undoManager.AddAction(compositeAction);
            }
        }

        private string GetLabel(int id)
        {
            // Reads the "Label" field of the owning element for use in the undo description.
            IField field = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 51);
            return (string)field.GetValue(id);
        }

        public void CancelEdits()
        {
            CommitChanges = true;
            CancelEdit();

            // Restores the value each queued field had before its first edit.
            foreach (KeyValuePair<int, CustomerCollectionEdit> edit in CustomerEdits)
            {
                foreach (KeyValuePair<IField, KeyValuePair<object, object>> fieldValues in edit.Value.FieldValues)
                {
                    ((IEditField)fieldValues.Key).SetValue(edit.Key, fieldValues.Value.Key);
                }
            }

        }

        public void AddUndoAction(IEditField field, int customerID, object oldValue, object newValue)
        {

            object orginalValue = oldValue;
            
            CustomerCollectionEdit customerEdit = null;
            // A customer gets its edit record on its first queued change.
            if(!CustomerEdits.TryGetValue(customerID, out customerEdit))
            {
                CustomerEdits.Add(customerID, new CustomerCollectionEdit(customerID));
                customerEdit = CustomerEdits[customerID];
            }

            // Example: a pattern edited 3 to 5 stores (3, 5). A later edit 5 to 7 keeps 3 and
            // stores (3, 7), so commit and cancel both work from 3.
            if (customerEdit.FieldValues.ContainsKey(field))
            {
                orginalValue = customerEdit.FieldValues[field].Key;
                customerEdit.FieldValues.Remove(field);   
            }

            customerEdit.FieldValues.Add(field, new KeyValuePair<object, object>(orginalValue, newValue));

        }

        #region ITableEditorModel Members
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public bool CommitChanges { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not the editor supports changing
        /// column labels.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the editor supports rows to be repositioned.
        /// </summary>
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

     
        #endregion

        #region "Support Methods"
        protected IDomainApplicationModel DomainApplicationModel
        {
            get
            {
                // Null when the application model is not an IDomainApplicationModel.
                return CollectionArguments.ApplicationModel as IDomainApplicationModel;
            }
        }

        protected IDomainProject CurrentProject
        {
            get
            {
                return (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
            }
        }

        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return CurrentProject.DomainDataSet;
            }
        }

        protected IDictionary<int, CustomerCollectionEdit> CustomerEdits { get; private set; }

        #region Event Handling

        protected void EditPatterns()
        {
            // Runs the EditPattern command on the parent form's UI model. The application model
            // must be a GraphicalApplicationModel with a WaterEditorFormModelFactory.
            GraphicalApplicationModel applicationModel = CollectionArguments.ApplicationModel as GraphicalApplicationModel;
            ((WaterEditorFormModelFactory)applicationModel.EditorFormModelFactory).GraphicalParentFormModel.ParentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.EditPattern);
        }
        #endregion

        protected IList GetCustomer(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition df = fd as IDomainFieldDefinition;
            int value = (int)df.GetValue(id);

            IDomainElementManager assignedElements = DomainDataSet.DomainElementManager((int)DomainElementType.IdahoDemandNodeElementManager);
            // The list is built from only the current value, so the choices are that one customer
            // plus a none entry with value 0.
            ModelingElementManagerWrapper collectionManagerWrapper = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { value }), assignedElements, true,
                                                                        new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0), CurrentProject.Options.ElementIdentifierFormat );

            return collectionManagerWrapper.AvailableChoices(fd, id);
        }

        protected IList GetPatterns(IFieldDefinition fd, int id)
        {
            IField patternCategoryField = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
            // Keeps only patterns whose PatternCategory equals 0. The list also gets an extra
            // FixedPattern entry with value 0.
            IFilterContext fc = new FilterContext(patternCategoryField, ComparisonOperator.EqualTo, 0);
            FilterContextCollection fcc = new FilterContextCollection(new IFilterContext[] { fc });
            HmIDCollection patternIds = (HmIDCollection)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(), fcc);



            ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(patternIds,
                             DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), true,
                                                       new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0), CurrentProject.Options.ElementIdentifierFormat);

            return wrapper.AvailableChoices(fd, id);
        }
        #endregion
    }
}
