using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.ScenarioComparison.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Syrofen.ScenarioComparison.EditorModel
{
	/// <summary>
	/// Read-only table comparing one list-type field across two scenarios. Each row is a list index
	/// and each differing sub-field gets two adjacent columns, the first for scenario 1 and the
	/// second for scenario 2.
	/// </summary>
	public class CollectionComparisonTableEditorModel : ElementEditorModelBase, ITableEditorModel, ICommitModel, IElementEditorModel
	{
        private int elementID;
							
		private int position;
		private IScenario scenario1;
        private IScenario scenario2;
		private IApplicationModel applicationModel;
		private int? indexAtParentCollection;

		private IFieldType collectionFieldType;
		private FieldTypeCollection fieldTypeDifferent;

		private ICollectionFieldListManager collMgr1;
		private ICollectionFieldListManager collMgr2;
		private IsCollectionValueDifferentDelegate isValueDifferentDelegate;


		#region ITableEditorModel Members

        private IList columnDefinitions;

	    public IList ColumnDefinitions
	    {
	        get { return columnDefinitions; }
	    }

	    /// <summary>
	    /// Rows are labelled from one, so index 0 shows as "1".
	    /// </summary>
	    public string GetRowLabelAt(int aindex)
	    {
	        return (aindex + 1).ToString();
	    }

	    public bool SupportsColumnLabelEditing
	    {
	        get { return false; }
	    }

	    public bool SupportsColumnReordering
	    {
	        get { return false; }
	    }

	    public bool SupportsColumnWidthResizing
	    {
	        get { return true; }
	    }

	    public bool SupportsRowHeightResizing
	    {
	        get { return true; }
	    }

	    public bool SupportsRowReordering
	    {
	        get { return false; }
	    }

	    public bool SupportsSorting
	    {
	        get { return false; }
	    }

	    /// <summary>
	    /// New rows are never created here. The -1 return matches AllowNew being false.
	    /// </summary>
	    public int AddNew()
	    {
	        return -1;
	    }

	    public bool AllowEdit
	    {
	        get { return true; }
	    }

	    public bool AllowNew
	    {
	        get { return false; }
	    }

	    public bool AllowRemove
	    {
	        get { return false; }
	    }

	    /// <summary>
	    /// The lists can have different lengths, so the table covers the longer one. For example,
	    /// counts of 3 and 5 give 5 rows. Past the end of the shorter list,
	    /// CollectionComparisonField returns a null value.
	    /// </summary>
	    public int Count
	    {
            get { return Math.Max(CollectionManager1.Count, CollectionManager2.Count); }
	    }

        public override int Position
	    {
			get { return position; }
			set 
			{
				// The change event fires only when the value actually changes, so setting the same
				// position again does nothing.
				if (Position != value)
				{
					position = value;
					OnPositionChanged(Position);
				}
			}
	    }

	    public void RemoveIndices(IList aindices)
	    {
	    }

        #endregion

		#region ICommitModel Members

		/// <summary>
		/// Nothing is ever written back, so zero changes are reported and IsDirty stays false.
		/// </summary>
		public int Commit()
		{
			return 0;
		}

		public bool IsDirty
		{
			get { return false; }
		}

		public override string Label
		{
			get { return CollectionFieldType.Label; }
		}

		#endregion

        #region IEditableObject methods

        public void BeginEdit()
		{
		}

		public void CancelEdit()
		{
		}

		/// <summary>
		/// Only EndEdit throws. BeginEdit and CancelEdit do nothing, so a caller that ends an edit
		/// on this model fails.
		/// </summary>
		public void EndEdit()
		{
			throw new NotSupportedException();
		}

        #endregion

        #region IDomainEditorModel Members

		public int ElementId
		{
			get { return ElementIdAt(Position); }
		}

        /// <summary>
        /// Row positions are used as element ids because list entries have no ids of their own.
        /// </summary>
        public int ElementIdAt(int aiPosition)
        {
            return aiPosition;
        }

        public int ElementTypeID
        {
            get { return 0; }
        }

		#endregion

		#region IsValueDifference(int index, int fieldIndex)

		/// <summary>
		/// Negative indices, such as a header cell, always count as no difference.
		/// </summary>
		public bool IsValueDifference(int index, int fieldIndex)
		{
			if (index < 0 || fieldIndex < 0)
			{
				return false;
			}

			// Columns come in pairs per field, so integer division maps both columns to one field
			// type. For example, columns 4 and 5 both map to field 2.
			IFieldType fieldType = FieldTypesDifferent[fieldIndex / 2]; //two editor columns per field
			return IsValueDifferentDelegate(index, fieldType, ParentElementID, IndexAtParentCollection);
		}

		#endregion

		#region private variables

		private IList fieldDefinitions = new ArrayList();

		#endregion

		#region constructor

		public CollectionComparisonTableEditorModel(IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, 
								ICollectionFieldListManager collMgr2, int elementID, 
								FieldTypeCollection fieldTypesDifferent, int? indexAtParentCollection,
								IScenario scenario1, IScenario scenario2,
								NumericPresentationManager numericPresentationManager,
                                IsCollectionValueDifferentDelegate isValueDifferentDelegate,
                                IApplicationModel applicationModel)
			: base(string.Empty, numericPresentationManager)
		{
			this.collMgr1 = collMgr1;
			this.collMgr2 = collMgr2;
			this.scenario1 = scenario1;
			this.scenario2 = scenario2;
            this.elementID = elementID;
			this.applicationModel = applicationModel;
            fieldTypeDifferent = fieldTypesDifferent;
			this.collectionFieldType = collectionFieldType;
			this.indexAtParentCollection = indexAtParentCollection;
			this.isValueDifferentDelegate = isValueDifferentDelegate;

			// Column definitions are built in the constructor, so both list managers and the field
			// types must be set before this call.
			InitializeFieldDefinitions();
		}

		#endregion

		#region overrides

		protected override bool IsEditStatusModified()
		{
			return false;
		}

	    protected override void InitializeFieldDefinitions()
	    {
            // With no differing field types the column list stays null, and the table has no
            // columns.
            if (FieldTypesDifferent == null)
            {
                return;
            }

            // Capacity is set to two columns per field plus one.
            columnDefinitions = new ArrayList(FieldTypesDifferent.Count * 2 + 1);
	        // Referenced values are shown through the Label field of alternative elements, and the
	        // same label field serves every referenced column.
	        IField fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, 0);

	        foreach (IFieldType fieldType in FieldTypesDifferent)
	        {
                IField field1 = new CollectionComparisonField(CollectionManager1.Field(fieldType.Name), CollectionManager1);
                IField field2 = new CollectionComparisonField(CollectionManager2.Field(fieldType.Name), CollectionManager2);

                FieldDefinitionBase def1, def2;
                switch (fieldType.FieldDataType())
                {
                    case FieldDataType.Double:
                        def1 = new UnitizedDomainFieldDefinition(this, field1, fieldType.Name, fieldType.DefaultValue(), NumericPresentationManager[fieldType.NumericFormatterName]);
                        def2 = new UnitizedDomainFieldDefinition(this, field2, fieldType.Name, fieldType.DefaultValue(), NumericPresentationManager[fieldType.NumericFormatterName]);
                        break;

                    case FieldDataType.Bool:
                    case FieldDataType.Int:
                    case FieldDataType.String:
                    case FieldDataType.IntArray:
                    case FieldDataType.DoubleArray:
                        def1 = new DomainFieldDefinition(this, field1, fieldType.Name, fieldType.DefaultValue());
                        def2 = new DomainFieldDefinition(this, field2, fieldType.Name, fieldType.DefaultValue());
                        break;

                    case FieldDataType.Referenced:
                        def1 = new ReferencedDomainFieldDefinition(this, field1, fieldLabel);
                        def2 = new ReferencedDomainFieldDefinition(this, field2, fieldLabel);
                        break;

                    case FieldDataType.Enumerated:
                        def1 = new EnumeratedComparisonFieldDefinition(this, field1, fieldType.DefaultValue());
                        def2 = new EnumeratedComparisonFieldDefinition(this, field2, fieldType.DefaultValue());
                        break;

                    case FieldDataType.Collection:
                        def1 = new CollectionDomainFieldDefinition(fieldType.Name, null, this, NumericPresentationManager, field1);
                        def2 = new CollectionDomainFieldDefinition(fieldType.Name, null, this, NumericPresentationManager, field2);

                        // Nested list fields get an extra command that opens a further comparison
                        // dialog for that sub-field.
                        def1.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, fieldType)));
                        def2.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, fieldType)));

                        break;

                    default:
                        // Any field data type not handled above is rejected, so adding a new type
                        // needs a case here.
                        throw new ArgumentException();
                }

                // The scenario label is put into each column header so the two same-named columns
                // can be told apart.
                def1.Label = TextManager.Current["hsc.info.AlternativeTableFieldDefLabel", new string[] { def1.Label, Scenario1.Label }];
                def2.Label = TextManager.Current["hsc.info.AlternativeTableFieldDefLabel", new string[] { def2.Label, Scenario2.Label }];

                FieldDefinitions.Add(def1);
                FieldDefinitions.Add(def2);
                ColumnDefinitions.Add(new ColumnDefinition(def1, 15));
                ColumnDefinitions.Add(new ColumnDefinition(def2, 15));
	        }

            // Every column is made read-only after all pairs are added, including the nested-list
            // columns.
            for (int i = 0; i < columnDefinitions.Count; i++)
            {
                ((ColumnDefinition)columnDefinitions[i]).ColumnReadOnly = true;
            }
	    }

		#endregion

		#region protected methods

		protected void OpenCollectionFieldDifferences(object objFieldType)
		{
			IFieldType fieldType = (IFieldType)objFieldType;
			// The nested dialog is built for the current row, so Position must point at the list
			// entry the user picked.
			FormLibrary.ShowDialog(new CollectionComparisonForm(
				new CollectionComparisonFormModel(ApplicationModel, DomainDataSet,
					NewCollectionComparisonTableEditorModel(fieldType, Position))), ApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// The base version returns null, so subclasses that allow nested lists must override it.
		/// </summary>
		protected virtual ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType currentFieldType, int positionAtParent)
		{
			return null;
		}

		#endregion

		#region protected properties
        protected int ParentElementID
        {
            get { return elementID; }
        }

		protected override string LabelKey
		{
            get { return Name; }
        }

		protected int? IndexAtParentCollection
		{
			get { return indexAtParentCollection; }
		}

		protected FieldTypeCollection FieldTypesDifferent
		{
			get { return fieldTypeDifferent; }
		}

		protected ICollectionFieldListManager CollectionManager1
		{
			get { return collMgr1; }
		}

		protected ICollectionFieldListManager CollectionManager2
		{
			get { return collMgr2; }
		}

		protected IScenario Scenario1
		{
			get { return scenario1; }
		}

		protected IScenario Scenario2
		{
			get { return scenario2; }
		}

		protected IDomainDataSet DomainDataSet
		{
			// The data set is always taken from scenario 1, on the assumption that both scenarios
			// share it.
			get { return scenario1.Manager.DomainDataSet; }
		}

		protected IsCollectionValueDifferentDelegate IsValueDifferentDelegate
		{
			get { return isValueDifferentDelegate; }
		}

		protected IFieldType CollectionFieldType
		{
			get { return collectionFieldType; }
		}

		protected IApplicationModel ApplicationModel
		{
			get { return applicationModel; }
		}

		#endregion
	}
}
