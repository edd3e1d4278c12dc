/*
 * Serves as the shared base for the product's collection table editors, giving defaults that
 * subclasses override and helpers they use to build fields and graphs. Subclasses fill
 * FieldDefinitions in InitializeFieldDefinitions, often through AddNewDomainFieldDefinition, and
 * then add columns that look those definitions up by name. One graph model is created lazily and
 * reused until ResetGraphModel clears it. GraphModel refreshes that model's axes and series on
 * each call. Bulk loading runs BeginBatchEdit, then any number of BatchAddNew calls, then
 * EndBatchEdit, which raises a single items-added notification for the whole batch.
 */
#region Using directives

using System;
using System.Collections;
using System.Globalization;
using System.Data;

using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
	//======================================================================
	public class StormSewerProductCollectionElementTableEditorModelBase : SelectableCollectionElementTableEditorModelBase, IBatchEdit
	{
        protected System.Collections.Hashtable attributemap = null;
		/// <summary>
		/// Cached graph model shared by GraphModel and by subclasses that build axis definitions;
		/// it is null until first requested.
		/// </summary>
		private GenericCollectionGraphModel m_graphmodel = null;
        /// <summary>
        /// Indices of elements added during the current batch, reported together when the batch
        /// ends.
        /// </summary>
        private System.Collections.IList m_batchAddedIndices = new ArrayList();

        /// <summary>
        /// Chooses which field definition class AddNewDomainFieldDefinition creates for a named
        /// field.
        /// </summary>
        protected enum FieldDefinitionType
        {
            DomainFieldDefinition, ChoiceDomainFieldDefinition, UnitizedDomainFieldDefinition, CollectionDomainFieldDefinition
        }

		public StormSewerProductCollectionElementTableEditorModelBase(
            ICollectionFieldListManager aicflm, string stringName, 
            Syrofen.Framework.Manager.NumericPresentationManager anpm, CollectionEventArgs arguments) 
			: base(aicflm, stringName, anpm, arguments)
		{
		}

        /// <summary>
        /// After a reset, the next request builds a new graph model, which also re-reads
        /// SortPoints.
        /// </summary>
        public void ResetGraphModel() { m_graphmodel = null; }
					
		public override string GetTabularReportDisplayValue()
		{
			// The element count is formatted with the invariant culture before it is inserted into
			// a localised text resource. For 12 elements the resource receives "12" whatever the
			// user's locale.
			return Syrofen.Support.Support.TextManager.Current["CollectionMoreItems", 
					 Count.ToString(CultureInfo.InvariantCulture)];
		}


        #region ITabularEditorAttributeModel Members

        public override void Dispose()
        {
            base.Dispose();
        }

        public override IGraphModel GraphModel()
        {
            // The axis definitions are reassigned and the series rebuilt on every call, so the
            // graph reflects the current GraphFieldDefinitions. The resulting series is a line
            // series numbered 1 and labelled with this table's label.
            NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0)
            {
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(1, 
                                                                                            Label, 
                                                                                            ChartType.Line, 
                                                                                            NewGenericCollectionGraphModel().GraphFieldDefinitions));
            }

            return NewGenericCollectionGraphModel();
        }

        #region Supports___
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Sorting is off by default; subclasses such as the buildup time series tables turn it on.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }
        #endregion

        public override bool AllowInsert
        {
            get
            {
                return false;
            }
        }

        public override int ElementTypeID
        {
            get
            {
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// Empty by default; subclasses override these to add their field and column definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
		}
		
        protected override void InitializeColumnDefinitions()
		{
		}

        /// <summary>
        /// The shorter overloads all forward to the five-argument version, passing null for
        /// whatever they omit.
        /// </summary>
        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, null, null);
        }

        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType,
            Type enumtype, CommandItem commanditem)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, enumtype, commanditem);
        }

		/// <summary>
		/// The enum type given here is passed on as the collection editor type, which the choice
		/// branch uses to build its choice list.
		/// </summary>
		protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, Type enumtype)
		{
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, enumtype, null);
		}

        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, NumericFormatter anumericFormatter)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, anumericFormatter, null, null);
        }

        /// <summary>
        /// Looks up the field by name, builds the requested kind of definition, appends it, and
        /// returns that same definition read back from the end of the list.
        /// </summary>
        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, 
            NumericFormatter anumericFormatter, Type acollectionEditorType, CommandItem commanditem)
        {
            IField ifield = CollectionFieldListManager.Field(aname);
            switch (afieldDefinitionType)
            {
                case FieldDefinitionType.DomainFieldDefinition:
                    // The domain, choice and unitized kinds take their default from the field cast
                    // to IEditField; the collection kind takes no default.
                    FieldDefinitions.Add(new DomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue));
                    break;
                case FieldDefinitionType.ChoiceDomainFieldDefinition:
                    ChoiceDomainFieldDefinition choicedomainfielddefinition = new ChoiceDomainFieldDefinition(
                        this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue);
                    // Choices are shown by key and stored by value, and PickOnly limits entry to
                    // the listed choices.
                    choicedomainfielddefinition.ChoiceDisplayMember = "Key";
                    choicedomainfielddefinition.ChoiceValueMember = "Value";
                    choicedomainfielddefinition.Choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(acollectionEditorType);
                    choicedomainfielddefinition.PickOnly = true;
                    if (commanditem != null)
                    {
                        ((IFieldDefinition)choicedomainfielddefinition).ExtraEditCommands.Add(commanditem);
                    }
                    FieldDefinitions.Add(choicedomainfielddefinition);

                    break;
                case FieldDefinitionType.UnitizedDomainFieldDefinition:
                    // The formatter is null when this is reached through an overload that omits
                    // it.
                    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue, anumericFormatter));
                    break;
                case FieldDefinitionType.CollectionDomainFieldDefinition:
                    FieldDefinitions.Add(new CollectionDomainFieldDefinition(
                        ifield.Name, acollectionEditorType, this, NumericPresentationManager, ifield, CollectionArguments));
                    break;
                default:
                    // Any value outside the four known kinds throws instead of adding a
                    // definition.
                    throw new System.InvalidOperationException("Unknown FieldDefinitionType");
            }

            return (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];
        }

		/// <summary>
		/// Creates the graph model on first use with the current SortPoints value, then returns the
		/// same instance until ResetGraphModel.
		/// </summary>
		protected GenericCollectionGraphModel NewGenericCollectionGraphModel()
		{
			if (m_graphmodel == null)
			{
                m_graphmodel = new GenericCollectionGraphModel(NumericPresentationManager, this.SortPoints);
			}
			return m_graphmodel;
		}

        /// <summary>
        /// Returns null unless overridden; subclasses that show a graph supply their axis
        /// definitions here.
        /// </summary>
        protected virtual IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            return null;
        }

        /// <summary>
        /// Read only when the graph model is created; true by default.
        /// </summary>
        protected virtual bool SortPoints
        {
            get { return true; }
        }

        #region IBatchEdit Members

        public void BeginBatchEdit()
        {
            // Saving the edit id first lets EndBatchEdit restore it. EndEdit then closes any
            // pending edit before bulk rows are added.
            m_intOriginalEditId = EditId;
            EndEdit();
            BatchAddedIndicies.Clear();
        }

        public void EndBatchEdit()
        {
            // Restores the saved edit id and raises one ItemsAdded notification that carries every
            // index gathered by BatchAddNew, rather than one notification per row.
            editId = m_intOriginalEditId;
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, BatchAddedIndicies));

            // We have to re-initialize this because BeingBatchEdit/EndBatchEdit calls are interspersed by
            // calls to BatchAddNew and BeginBatchEdit/EndBatchEdit are symetrical. This is not exactly how
            // it works with BatchAddValuesAt and if this causes any problems in the future we may have to
            // return earlier versions of the CollectionTableEditorModelbase
            InitializeElementIndices();
        }

        /// <summary>
        /// Adds one element and copies values from aitemArray by position, so the array must follow
        /// the order of FieldDefinitions and be at least as long. A null entry leaves that field as
        /// ListManager.Add created it. Every non-null entry needs a definition that implements
        /// IPositioningFieldDefinition.
        /// </summary>
        public void BatchAddNew(object[] aitemArray)
		{
            int intNewIndex = ListManager.Add();
            BatchAddedIndicies.Add(intNewIndex);
            // The index is recorded twice: once for the batch notification, and once in the
            // element index list so the row can be addressed before EndBatchEdit re-initialises
            // the indices.
            ElementIndices.Add(intNewIndex);

            for (int i = 0; i < FieldDefinitions.Count; ++i)
			{
				if(aitemArray[i] != null)
				{
					((IPositioningFieldDefinition)FieldDefinitions[i]).SetValueAt(intNewIndex, aitemArray[i]);
				}
			}
		}

        /// <summary>
        /// Holds -1 until BeginBatchEdit stores the real edit id.
        /// </summary>
        int m_intOriginalEditId = -1;
        public HmIDCollection PositionElementIds
        {
            get
            {
                return this.ElementIndices;
            }
        }

        /// <summary>
        /// Replacing this list changes which indices EndBatchEdit reports.
        /// </summary>
        public IList BatchAddedIndicies
        {
            get { return m_batchAddedIndices; }
            set { m_batchAddedIndices = value; }
        }

        #endregion
	}
}
