/*
 * Builds a table editor whose fields come from the collection manager's supported-field list at
 * run time. InitializeFieldDefinitions is the centre of the type: it creates one definition per
 * field, decides whether graphing is on and picks the sort field. The columns, the graph and the
 * sort then read that state. When graphing is on, ApplySort rewrites the rows itself and
 * GraphModel builds a two-axis scatter graph. Otherwise both defer to the base class or return
 * null.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// Table editor built from whatever fields the collection manager reports as supported, instead
    /// of a fixed field list. Graphing and the custom sort apply only when there are exactly two
    /// supported fields and both are unitized fields.
    /// </summary>
    public class GenericCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        #region Fields (3) 

        /// <summary>
        /// Set only in InitializeFieldDefinitions. It stays false unless every supported field is
        /// unitized and there are exactly two of them.
        /// </summary>
        private bool m_boolSupportsGraphing = false;
        /// <summary>
        /// Created on first use through the GenericCollectionGraphModel property and reused after
        /// that.
        /// </summary>
        private GenericCollectionGraphModel m_graphmodel;
        /// <summary>
        /// The last supported field whose field type has OrderIndex 0. It is null if no field has
        /// that index.
        /// </summary>
        private IField m_fieldSort;

        #endregion Fields 

        #region Constructors (1) 

        public GenericCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }

        #endregion Constructors 

        #region Properties (2) 
        
        private bool SupportsGraphing
        {
            get { return m_boolSupportsGraphing; }
        }

        /// <summary>
        /// Lazily creates the graph model, so GraphModel and GraphFieldDefinitions share the same
        /// instance.
        /// </summary>
        private GenericCollectionGraphModel GenericCollectionGraphModel
        {
            get
            {
                if (m_graphmodel == null)
                {
                    m_graphmodel = NewGenericCollectionGraphModel();
                }
                return m_graphmodel;
            }
        }

        #endregion Properties 

		#region public overrides

        /// <summary>
        /// Returns null when graphing is off, so callers must handle a graph-less editor.
        /// </summary>
        public override IGraphModel GraphModel() 
		{
			if (SupportsGraphing == false)
			{
				return null;
			}

			// The axis definitions are recomputed on every call. The series list is emptied and
			// then refilled with one scatter series labelled with Label, so repeated calls do not
			// stack series.
			GenericCollectionGraphModel.GraphFieldDefinitions = GraphFieldDefinitions();
			GenericCollectionGraphModel.GraphSeriesModels.Clear();
			if (GenericCollectionGraphModel.GraphSeriesModels.Count == 0)
			{
				GenericCollectionGraphModel.GraphSeriesModels
					.Add(new GraphSeriesModel(1
					, Label, ChartType.Scatter, GenericCollectionGraphModel.GraphFieldDefinitions));
			}

			return GenericCollectionGraphModel;
		}

		#endregion

		#region protected overrides
		
		protected override void InitializeFieldDefinitions() 
		{
			FieldCollection supportedfields = CollectionFieldListManager.SupportedFields();
			int unitizedfieldcount = 0;
			for(int i=0;i<supportedfields.Count;i++)
			{
				IField ifield = supportedfields[i];
                CommandItemCollection citemcollection = null;
                
				// Prepare Supporting Field Collection
				if (ifield.FieldDataType == FieldDataType.Referenced)
				{					
                    IReferenceField refield = (IReferenceField)ifield;

                    IElementType type = (ifield as IDomainField).FieldType.GetReferenceElementType();

                    citemcollection = Syrofen.StormSewer.Library.GenericFieldDefinitionFactory
                            .NewSupportElementReferenceCommands(refield
                            , this.CollectionArguments.ApplicationModel, new Syrofen.Support.Support.ElementIdDelegate(delegate() { return this.ElementId; }), this);
                }
					
				IFieldDefinition fdef = null;
				// Only edit fields receive the command collection. A non-edit field goes through
				// the overload without it, even when it is referenced.
				if (ifield is IEditField)
				{
					fdef = Syrofen.StormSewer.Library.GenericFieldDefinitionFactory
                        .NewDomainFieldDefinition(this, NumericPresentationManager
                        , (CollectionArguments.ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject
                        , ifield as IDomainField, citemcollection);
				}					
				else
				{
					fdef = Syrofen.StormSewer.Library.GenericFieldDefinitionFactory
                        .NewDomainFieldDefinition(this, NumericPresentationManager
                        , (CollectionArguments.ApplicationModel as IProjectApplicationModel).ProjectManager.CurrentProject
                        , ifield);
				}
				
				// A field the factory cannot handle yields null. It gets no definition and so no
				// column, but it still counts toward the graphing test below.
				if (fdef != null)
				{
					FieldDefinitions.Add(fdef);
				}
				
				// Counts unitized fields. Graphing is enabled only if every supported field is
				// unitized and there are exactly two; with three unitized fields it stays off.
				if (ifield is IUnitizedField)
				{
					unitizedfieldcount++;
				}

                // If several fields have OrderIndex 0, the later one in the list replaces the
                // earlier one.
                if ((ifield as IDomainField).FieldType.OrderIndex == 0)
                {
                    m_fieldSort = ifield;
                }
			}
			
			// Example: with two supported fields of which one is unitized, the count is 1, which
			// is not 2. The flag keeps its false default.
			if (unitizedfieldcount == supportedfields.Count)
			{
				m_boolSupportsGraphing = unitizedfieldcount == 2;
			}
            
            ((ArrayList)(object)FieldDefinitions).Sort(new DomainFieldDefinitionOrderComparer());
		}
        
        /// <summary>
        /// Adds one column of width 15 per field definition, in the order left by the sort at the
        /// end of InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
		{
			for (int i=0;i<FieldDefinitions.Count;i++)
			{
				ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[i], 15));
			}			
		}

        /// <summary>
        /// With graphing on, the rows are rebuilt in the order of ahmidcollection. Otherwise the
        /// base class sorts.
        /// </summary>
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
			if (SupportsGraphing == true)
			{
				// The data is laid out one array per field, each holding one value per row, read
				// as doubles through IUnitizedField.
				double[][] data = new double[ColumnDefinitions.Count][];
				FieldCollection fields = CollectionFieldListManager.SupportedFields();
				for (int k=0;k<data.Length;k++)
				{
					data[k] = new double[ahmidcollection.Count];
				}
				for (int j=0;j<ahmidcollection.Count;j++)
				{
					for (int i=0;i<fields.Count;i++)
					{
						data[i][j] = (fields[i] as IUnitizedField).GetDoubleValue(ahmidcollection[j]);
					}
				}
				
				// All existing rows are deleted only after every value has been copied out.
				// Deleting first would lose the data.
				while (acollectionmanager.Count > 0)
				{
					acollectionmanager.Delete(0);
				}							
				
				// Rows are re-added in the order of ahmidcollection, and values are written to the
				// id that Add returns. Example: with the order [7, 3], the first new row gets row
				// 7's values.
				for (int i=0;i<ahmidcollection.Count;i++)
				{
					int id = acollectionmanager.Add();
					for (int j=0;j<fields.Count;j++)
					{
						(fields[j] as IEditField).SetValue(id, data[j][i]);
					}
				}
				
				return acollectionmanager;
			}
			else
			{
				return base.ApplySort(acollectionmanager, ahmidcollection);
			}
		}
		
        /// <summary>
        /// Returns the field captured during InitializeFieldDefinitions. This may be null.
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return m_fieldSort;
        }

		#endregion

        #region Methods (2)
        /// <summary>
        /// The fields are sorted with FieldFieldOrderComparer. The first field goes on the bottom
        /// axis and the second on the left axis. Both are reached only when graphing is on, which
        /// implies exactly two fields.
        /// </summary>
        private IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			if (SupportsGraphing == false)
			{
				return null;
			}

			FieldCollection fieldcollection = CollectionFieldListManager.SupportedFields();
			
            IList ar = new ArrayList(fieldcollection.Count);
			for(int i=0;i<fieldcollection.Count;i++)
			{
			    ar.Add(fieldcollection[i]);
			}
			((ArrayList)ar).Sort(new FieldFieldOrderComparer());
			
			IGraphFieldDefinition[] fdarray = new GraphFieldDefinition[ar.Count];
			fdarray[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, GenericCollectionGraphModel
				, ar[0] as IUnitizedField, NumericPresentationManager[(ar[0] as IDomainField).FieldType.NumericFormatterName]);			
			fdarray[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, GenericCollectionGraphModel
				, ar[1] as IUnitizedField, NumericPresentationManager[(ar[1] as IDomainField).FieldType.NumericFormatterName]);			
			
			return fdarray;
		}
		
        /// <summary>
        /// Passes the numeric presentation manager and true to each new graph model.
        /// </summary>
        private GenericCollectionGraphModel NewGenericCollectionGraphModel() 
		{
			return new GenericCollectionGraphModel(NumericPresentationManager, true);
		}
        #endregion Methods 
    }
}
