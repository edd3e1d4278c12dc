/*
 * Provides a base table editor model for collection elements whose field and column lists start
 * out empty and are filled by subclasses through AddNewDomainFieldDefinition, which picks the
 * definition class from a FieldDefinitionType. GraphModel builds one lazily created graph model,
 * gives it the subclass's graph fields and resets it to a single line series. Batch editing runs
 * in a fixed order: BeginBatchEdit saves the edit id and clears the added-index list, BatchAddNew
 * appends rows and writes values position by position, and EndBatchEdit restores the edit id,
 * raises one ItemsModified event for the added rows and rebuilds the element indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class StormSewerCollectionElementTableEditorModelBase
        : SelectableCollectionElementTableEditorModelBase, IBatchEdit
    {
        /// <summary>
        /// Selects which field definition class AddNewDomainFieldDefinition constructs; any other
        /// value makes it throw InvalidOperationException.
        /// </summary>
        protected enum FieldDefinitionType
        {
            DomainFieldDefinition,
            ChoiceDomainFieldDefinition,
            UnitizedDomainFieldDefinition,
            CollectionDomainFieldDefinition,
        }
        
        public StormSewerCollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm,
            string stringName,
            Syrofen.Framework.Manager.NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {}
        
        public StormSewerCollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm,
            string stringName,
            Syrofen.Framework.Manager.NumericPresentationManager anpm,
            CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {}

        /// <summary>
        /// Choice definitions keep a ChoicesDelegate, so it is set to null on each one before the
        /// base class disposes the model.
        /// </summary>
        public override void Dispose()
        {
            foreach (IFieldDefinition fielddefinition in FieldDefinitions)
            {
                if (fielddefinition is ChoiceDomainFieldDefinition)
                {
                    (fielddefinition as ChoiceDomainFieldDefinition).ChoicesDelegate
                        = null;
                }
            }
            
            base.Dispose();
        }


        /// <summary>
        /// Rebuilds the graph on every call: the graph fields come from the virtual
        /// GraphFieldDefinitions, which is null unless a subclass overrides it, and the series list
        /// is emptied so one line series with id 1, named by Label, is added again.
        /// </summary>
        public override Syrofen.Framework.Adapting.IGraphModel GraphModel()
        {
            //Fill in the available graph fields for editing coordinates.
            NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();

            //Remove all the graph series.
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            //add the default graph series.
            if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0)
            {
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(
                    1, Label, ChartType.Line, NewGenericCollectionGraphModel().GraphFieldDefinitions));
            }

            return NewGenericCollectionGraphModel();
        }


        /// <summary>
        /// The table layout is fixed: column labels, column order, row order and sorting cannot be
        /// changed, but column widths and row heights can, and rows can be inserted.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }


        public override bool SupportsColumnReordering
        {
            get { return false; }
        }


        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }


        public override bool SupportsRowHeightResizing
        {
            get { return true; }
        }


        public override bool SupportsRowReordering
        {
            get { return false; }
        }


        public override bool SupportsSorting
        {
            get { return false; }
        }


        public override bool AllowInsert
        {
            get { return true; }
        }


        /// <summary>
        /// Every instance reports 0 as its element type id.
        /// </summary>
        public override int ElementTypeID
        {
            get { return 0; }
        }
        

		/// <summary>
		/// Subclasses add each field through AddNewDomainFieldDefinition, so nothing is set up
		/// here.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			//don't default to anything.
        }


        protected override void InitializeColumnDefinitions()
        {
			//don't default to anything.
        }


        /// <summary>
        /// The shorter overloads pass null for the arguments they do not take and call the
        /// five-argument form.
        /// </summary>
        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, null, null);
        }


        /// <summary>
        /// The type argument is passed on as acollectionEditorType, which choice definitions use as
        /// the source of their choice list and collection definitions use as their editor type.
        /// </summary>
        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, Type enumtype, CommandItem commanditem)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, enumtype, commanditem);
        }


        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, Type enumtype)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, null, enumtype, null);
        }


        /// <summary>
        /// The formatter is used only by the UnitizedDomainFieldDefinition case.
        /// </summary>
        protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, Syrofen.Support.Units.NumericFormatter anumericFormatter)
        {
            return AddNewDomainFieldDefinition(aname, afieldDefinitionType, anumericFormatter, null, null);
        }
        
		/// <summary>
		/// Looks up the named field in CollectionFieldListManager. For the first three kinds the
		/// field is cast to IEditField to read its default value, so a field that is not an
		/// IEditField throws InvalidCastException. Each case appends exactly one definition to
		/// FieldDefinitions.
		/// </summary>
		protected IFieldDefinition AddNewDomainFieldDefinition(string aname, FieldDefinitionType afieldDefinitionType, Syrofen.Support.Units.NumericFormatter anumericFormatter, Type acollectionEditorType, CommandItem commanditem)
        {
			IField attribute = CollectionFieldListManager.Field( aname );
			switch (afieldDefinitionType)
			{
				case FieldDefinitionType.DomainFieldDefinition:
					FieldDefinitions.Add(new DomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue));
					break;
				
				case FieldDefinitionType.ChoiceDomainFieldDefinition:
					// The choice list shows each entry's Key and stores its Value, and PickOnly
					// limits input to entries in the list built from acollectionEditorType.
					IChoiceFieldDefinition choicefielddefinition = new ChoiceDomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue);
					(choicefielddefinition as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(choicefielddefinition as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(choicefielddefinition as ChoiceDomainFieldDefinition).Choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(acollectionEditorType);
					(choicefielddefinition as ChoiceDomainFieldDefinition).PickOnly = true;
					// The command item is optional and is attached only to choice definitions.
					if (commanditem != null)
					{
						choicefielddefinition.ExtraEditCommands.Add( commanditem );
					}
					FieldDefinitions.Add(choicefielddefinition);
					break;
				
				case FieldDefinitionType.UnitizedDomainFieldDefinition:
					FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, attribute, attribute.Name, ((IEditField)attribute).DefaultValue, anumericFormatter));
					break;
				
				case FieldDefinitionType.CollectionDomainFieldDefinition:
					FieldDefinitions.Add(new CollectionDomainFieldDefinition(attribute.Name, acollectionEditorType, this, NumericPresentationManager, attribute));
					break;
				
				default:
					throw new InvalidOperationException("Unknown FieldDefinitionType");
			}
            // The definition just appended is the last one in the list, so it is returned as the
            // result.
            return (IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];
        }


        /// <summary>
        /// The graph model is created on first use and then reused, so SortPoints is read only
        /// once, when the model is constructed.
        /// </summary>
        protected Syrofen.Framework.EditorModel.GenericCollectionGraphModel NewGenericCollectionGraphModel()
        {
            if( m_graphmodel == null )
            {
                m_graphmodel = new Syrofen.Framework.EditorModel.GenericCollectionGraphModel(NumericPresentationManager, SortPoints);
            }
            return m_graphmodel;
        }
        private Syrofen.Framework.EditorModel.GenericCollectionGraphModel m_graphmodel;
        protected Hashtable attributemap;


        /// <summary>
        /// Returns null by default; subclasses override this to supply the graph fields for editing
        /// coordinates.
        /// </summary>
        protected virtual IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            return null;
        }

		/// <summary>
		/// Returns false if plotting items that can really freely crisscross, like pumps for
		/// instance.
		/// </summary>
		protected virtual bool SortPoints
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// Holds the list positions of rows added since the last BeginBatchEdit; EndBatchEdit
        /// reports them in its ItemsModified event.
        /// </summary>
        private IList m_batchAddedIndices = new ArrayList();

        /// <summary>
        /// Gets or sets the indices of the items that were newly added in 
        /// a batchedit. This is used to set up an undoable for the add operation.
        /// </summary>
        public IList BatchAddedIndicies
        {
            get { return m_batchAddedIndices; }
            set { m_batchAddedIndices = value; }
        }

        /// <summary>
        /// Exposes the base class's ElementIndices, to which BatchAddNew appends each new row.
        /// </summary>
        public HmIDCollection PositionElementIds
        {
            get { return base.ElementIndices; }
        }

        /// <summary>
        /// Stays -1 until BeginBatchEdit stores the current edit id here.
        /// </summary>
        private int m_intOriginalEditId = -1;
        
        /// <summary>
        /// The edit id is saved before base.EndEdit runs, so EndBatchEdit can restore it
        /// afterwards.
        /// </summary>
        public void BeginBatchEdit()
        {
            m_intOriginalEditId = base.EditId;
            base.EndEdit();
            BatchAddedIndicies.Clear();
        }

        public void EndBatchEdit()
        {
            // Restores the saved id by assigning the editId field directly.
            this.editId = m_intOriginalEditId;
            
            // Update the views in case any item changed while batchediting.
            OnItemsChanged(new ItemsChangedEventArgs(
                     ItemChangeType.ItemsModified, BatchAddedIndicies));

            // The element indices are rebuilt only after views have been told about the modified
            // rows.
            InitializeElementIndices();
        }

        /// <summary>
        /// Calls the default binded Changed event with the given change type. 
        /// </summary>
        public void Refresh(ItemChangeType changeType)
        {
            // No index list is passed, so listeners receive the change type without specific rows.
            OnItemsChanged(new ItemsChangedEventArgs(changeType, null));

        }

        /// <summary>
        /// Adds one row per call and writes aitemArray[i] into FieldDefinitions[i]. The array needs
        /// at least as many items as there are field definitions, or IndexOutOfRangeException is
        /// thrown, and each definition must be an IPositioningFieldDefinition. For example, with
        /// three definitions, BatchAddNew(1.0, null, "x") writes fields 0 and 2 and leaves field 1
        /// unset.
        /// </summary>
        public void BatchAddNew( params object[] aitemArray )
        {
            int index = base.ListManager.Add();
            this.BatchAddedIndicies.Add( index );

            //update the collection element id
            this.ElementIndices.Add( index );

            //update the entry in the model.
            System.Collections.IList fielddefinitionlist = FieldDefinitions;

            for(int i = 0; i < fielddefinitionlist.Count; i ++ )
            {
                object value = aitemArray[ i ];
                if( value != null )
                {
                    ( fielddefinitionlist[ i ] as IPositioningFieldDefinition ).SetValueAt( index, aitemArray[ i ] );
                }
            }
        }
    }



	
}
