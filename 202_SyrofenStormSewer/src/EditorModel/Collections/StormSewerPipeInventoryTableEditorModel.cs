/*
 * Builds a read-only conduit inventory table and report. The constructor runs
 * StormSewerPipeInventoryCalculator for one conduit shape, or for all shapes when the shape is -1
 * or less. It then sums Physical_NumberOfBarrels over conduits whose HMIActiveTopologyIsActive
 * value is true, filtered to the shape when one is given. Finally it builds a shape-label column,
 * a count column, one length column per material and an all-materials column. The field
 * definitions copy the model's lists when they are constructed, so both calculations must finish
 * before the columns are built. Rows are the shapes plus one total row. NewReportGenerator turns
 * the last column into report fields, and the edit, add, commit and remove members change nothing.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    /// <summary>
    /// ConduitPipeInventory
    /// </summary>
    public class StormSewerPipeInventoryTableEditorModel : ElementEditorModelBase, IElementEditorModel, ITableEditorModel, IFlexGridTableEditorModel, IReportEditorModelEx
    {
        #region Fields
        private IList m_shapeLabels;
        private IList m_materials;
        private IList m_counts;
        private double[,] m_totalLengths;
        private IDomainDataSet m_domainDataSet;
        private IList m_listColumnDefinitions;
        private int m_position;
        private IField m_fieldTotalBarrelsField;
        private int m_intBarrelSum;

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// The order of steps matters: the inventory lists and the barrel sum must exist before
        /// InitializeColumnDefinitions, because each column's field definition copies them in its
        /// constructor.
        /// </summary>
        public StormSewerPipeInventoryTableEditorModel(IDomainDataSet domainDataSet, 
            Syrofen.Framework.Manager.NumericPresentationManager anpm, int conduitShape) :
            base("StormSewerPipeInventoryTableEditorModelIDomainDataSet", anpm)
        {
            m_domainDataSet = domainDataSet;
			m_intConduitShape = conduitShape;

            CalculateConduitInventory(conduitShape);
            m_fieldTotalBarrelsField =
                domainDataSet.FieldManager.DomainElementField("Physical_NumberOfBarrels", "Physical", "Conduit");

            IField factiveTopologyField = 
                DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "Conduit");

            IField shapeField =
                DomainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit");
            
		    FilterContextCollection filterContextCollection = new FilterContextCollection();
		    filterContextCollection.Add( factiveTopologyField, ComparisonOperator.EqualTo, true );
            
            // A shape value of -1 or less adds no shape filter, so conduits of every shape are
            // counted.
            if (ConduitShape > -1)
            {
                filterContextCollection.Add(shapeField, ComparisonOperator.EqualTo, ConduitShape);
            }
            
            // The selected id collection is disposed when the block ends, after the barrel values
            // have been read.
            using (HmIDCollection selectIds = (HmIDCollection)
                DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).
                SelectElementIDs(new SortContextCollection(), filterContextCollection))
            {
                IDictionary barrelCollectionAsDict = m_fieldTotalBarrelsField.GetValues(selectIds);
                IDictionaryEnumerator barrelCollectionAsDictIter = barrelCollectionAsDict.GetEnumerator();
                m_intBarrelSum = 0;
                while (barrelCollectionAsDictIter.MoveNext())
                {
                    // Each barrel value is unboxed as an int, so a value of any other type throws
                    // InvalidCastException.
                    m_intBarrelSum += (int)barrelCollectionAsDictIter.Value;
                }
            }

            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }
        #endregion

		#region IEditableObject Methods
        
        // These methods should all be empty in this editor model as it is 
		// read only.
		public void BeginEdit()
		{}

		public void CancelEdit()
		{}

		public void EndEdit()
		{}

		#endregion

        #region ITableEditorModel Methods
        
        /// <summary>
        /// Row index ShapeLabels.Count is the extra total row, labelled with the "AllSizes" text.
        /// </summary>
        public virtual string GetRowLabelAt(int aindex)
        {
            if (aindex == ShapeLabels.Count)
            {
                return TextManager.Current["AllSizes"];
            }
            return m_shapeLabels[aindex] as string;
        }

        /// <summary>
        /// No row is created; the current Position is returned unchanged.
        /// </summary>
        public virtual int AddNew()
		{
            return Position;
		}
        
		public virtual int Commit()
		{
			return 0;
		}

		// This is read only.
		public void RemoveIndices(IList indices)
		{}

        #endregion

		#region IReportEditorModel Methods

	    /// <summary>
	    /// Returns a new, empty list on each call.
	    /// </summary>
	    public IList ReportFieldDefinitions()
	    {
		    return new ArrayList();
	    }

    	/// <summary>
    	/// Builds one report section from the last column, which holds total lengths across all
    	/// materials. The section gets one field per row, including the total row.
    	/// </summary>
    	public IReportGenerator NewReportGenerator(int elementId)
    	{
            ColumnDefinition reportColumn = (ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - 1];
    
    	    IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(string.Empty, string.Empty, 0, 0);

            string sectionLabel = TextManager.Current["ConduitPipeInventory"];

            // When a shape filter is set, the section label names that shape; if the shape is not
            // found in the choice list, the default "ConduitPipeInventory" label stays.
            if (ConduitShape > -1)
            {

                IEnumeratedField shapeDef = DomainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit") as IEnumeratedField;

                IList enumeratedDict = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(shapeDef);

                int elementIndex = -1;
                // Searches the shape choice list for the entry whose Value equals ConduitShape and
                // stops at the first match.
                for (int i = 0; i < enumeratedDict.Count; i++)
                {
                    Syrofen.Support.Support.DictionaryEntryEx entry = (Syrofen.Support.Support.DictionaryEntryEx)enumeratedDict[i];
                    if ((int)entry.Value == ConduitShape)
                    {
                        elementIndex = i;
                        break;
                    }
                }

               if (elementIndex > -1)
                {
                    Syrofen.Support.Support.DictionaryEntryEx entry = (Syrofen.Support.Support.DictionaryEntryEx)enumeratedDict[elementIndex];
                    sectionLabel = TextManager.Current["ProjectInventoryConduitInventorySection", entry.Key.ToString()];
                }
            }

    	    IReportSection reportSection =
    	        new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection(
    	            "ConduitPipeInventory", sectionLabel, reportGenerator);


    	    for(int numberOfRows = 0; numberOfRows < Count; numberOfRows ++ )
    	    {
    	        string labelText = GetRowLabelAt( numberOfRows );
    	        
                // The column returns view text, which is parsed back with the current culture and
                // handed to the report field together with the column's formatter; text that is
                // not a number makes double.Parse throw FormatException.
                string storageDataValue = (string)reportColumn.GetValueAt(numberOfRows);

                NumericFormatter numericFormatter = ( ( IUnitizedFieldDefinition ) reportColumn.FieldDefinition ).NumericFormatterEditorModel().NumericFormatter;

    	        StormSewerPipeInventoryReportFieldDefinition newField = new StormSewerPipeInventoryReportFieldDefinition(
                    this, new Syrofen.Framework.Support.NullUnitizedField(
                        string.Empty,
                        string.Empty,
                        UnitConversionManager.Current.UnitIndexFor( numericFormatter.DisplayUnit ) ),
    	           string.Empty, storageDataValue,
	               numericFormatter, labelText,
                   double.Parse(storageDataValue, CultureInfo.CurrentCulture) );

    	        reportSection.FieldDefinitions.Add(newField);
    	    }

            reportGenerator.ReportSections.Add(reportSection);

    		return reportGenerator;
    	}
        
        /// <summary>
        /// Returns a new, empty section collection on each call.
        /// </summary>
        public Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();

		}
        
        #endregion

        #region ITableEditorModel Properties
        public bool SupportsSorting
        {
            get { return false; }
        }
        /// <summary>
        /// always supported.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// never supported.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }
        public bool SupportsRowHeightResizing
        {
            get { return true; }
        }
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Unlike the other layout options, column reordering is allowed in this table.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return true; }
        }

        /// <summary>
        /// Always returns 16.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters
        {
            get { return 16; }
        }
    
        #endregion

		#region ICommitModel Properties

		/// <summary>
		/// IsEditStatusModified below returns false, so this model never reports itself as dirty.
		/// </summary>
		public bool IsDirty
		{
			get { return IsEditStatusModified(); }
		}

		#endregion

		#region IElementEditorModel Properties

		/// <summary>
		/// Position is only stored and read back; AddNew returns it.
		/// </summary>
		public override int Position
		{
			get { return m_position; }
			set {  m_position = value; }		
		}

		#endregion

		#region Protected 
        /// <summary>
        /// The field definitions are added by InitializeColumnDefinitions, one for each column, so
        /// nothing is needed here.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Builds the columns in index order: -1 for shape labels (width 20), 0 for counts (width
        /// 10, left aligned), 1 to Materials.Count for materials (width 15), and Materials.Count +
        /// 1 for the total. With two materials that makes five columns. Each definition is also
        /// added to FieldDefinitions, so both lists keep the same order.
        /// </summary>
        protected void InitializeColumnDefinitions()
        {
            m_listColumnDefinitions = new ArrayList();

            ColumnDefinition columnDefinition = null;       
            IUnitizedField unitizedField = StandardFieldNameLibrary.GetUnifiedLengthField(
                3, m_domainDataSet); 

            IField shapeLabelField = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).
                DomainElementField("Physical_ConduitShapeLabel", "Physical");

            NumericFormatter labelFormatter =
                NumericPresentationManager[StandardNumericFormatters.General.ToString().ToLower(CultureInfo.InvariantCulture)];
            
            columnDefinition = new ColumnDefinition( new StormSewerInventoryFieldDefinition( -1, this ), 20 );
            ColumnDefinitions.Add( columnDefinition );
            FieldDefinitions.Add(columnDefinition.FieldDefinition);
          

            columnDefinition = new ColumnDefinition( 
                new StormSewerInventoryFieldDefinition( 0, this ), 10, ColumnDefinitionHorizontalAlignment.Left );
            ColumnDefinitions.Add(columnDefinition);
            FieldDefinitions.Add(columnDefinition.FieldDefinition);


            // All length columns share the formatter named by the unified length field's type.
            NumericFormatter unitFormatter = NumericPresentationManager[((IDomainField)unitizedField).FieldType.NumericFormatterName];

            for (int counter = 1; counter < Materials.Count + 1; counter ++ )
            {
                columnDefinition = new ColumnDefinition( 
                new StormSewerInventoryUnitizedFieldDefinition( counter, this, unitFormatter ), 15 );
                ColumnDefinitions.Add( columnDefinition );
                FieldDefinitions.Add(columnDefinition.FieldDefinition);
            }
            
            columnDefinition = new ColumnDefinition( 
                new StormSewerInventoryUnitizedFieldDefinition( Materials.Count + 1, this, unitFormatter ), 15 );
            ColumnDefinitions.Add( columnDefinition );
            FieldDefinitions.Add(columnDefinition.FieldDefinition);

	    }



         #endregion

		#region IEditorModel Methods

		protected override string LabelKey
		{
			get { return "PressurePipeInventory"; }
		}

		#endregion

        #region IElementEditorModel Methods

        protected override bool IsEditStatusModified()
        {
            
            // Since everything in the grid is a just viewer and not editor, then we 
            // should never have any dirty state.
            
            return false;
        }

        #endregion

        #region Private

        /// <summary>
        /// Runs the calculator for the given shape and keeps its length table, shape labels,
        /// materials and counts, which the columns and the row count read later.
        /// </summary>
        private void CalculateConduitInventory(int conduitShape)
        {
            StormSewerPipeInventoryCalculator shapeInventory = 
                new StormSewerPipeInventoryCalculator(DomainDataSet, NumericPresentationManager);
            shapeInventory.CalculatePipeInventory(conduitShape);
            m_totalLengths = shapeInventory.PipeLengths;
            m_shapeLabels = shapeInventory.ShapeLabels;
            m_materials = shapeInventory.Materials;
            m_counts = shapeInventory.Counts;
        }

        #endregion Private

        #region Properties

        /// <summary>
        /// The shape passed to the constructor; -1 or less stands for all shapes, both in the
        /// inventory calculation and in the barrel filter.
        /// </summary>
        private int m_intConduitShape;
        private int ConduitShape
        {
            get {return m_intConduitShape;}
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        
        #endregion

        #region ITableEditorModel Members

        public IList ShapeLabels
        {
            get { return m_shapeLabels; }
        }

        public IList Materials
        {
            get { return m_materials; }
        }

        public IList Counts
        {
            get { return m_counts; }
        }

        public int TotalPipeCount
        {
            // This total is the barrel sum from the constructor, which the count column shows in
            // its total row.
            get { return m_intBarrelSum; }
        }

        public double[,] TotalLengths
        {
            get { return m_totalLengths; }
        }

        /// <summary>
        /// Adds one row for the totals; with three shapes the table has four rows.
        /// </summary>
        public int Count
        {
            get { return ShapeLabels.Count + 1; }
        }

        public bool AllowEdit
        {
            get { return false; }
        }

        public bool AllowNew
        {
            get { return false; }
        }

        public bool AllowRemove
        {
            get { return false; }
        }

        #endregion

        #region IFlexGridTableEditorModel Members

        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        public string ReportTypeKey
        {
            // The report type key is the model's Name.
            get { return Name; }
        }

        public string ElementLabel
        {
            get { return string.Empty; }
        }

        #endregion
    }
}
