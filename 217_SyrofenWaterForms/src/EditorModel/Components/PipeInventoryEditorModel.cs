/*
 * Presents a pipe inventory as a read-only table: one row per diameter plus a final all-diameters
 * row, and columns for diameter, length per material, total length and, optionally, volume.
 * PipeInventoryTableEditorModel copies the diameter list, material list and length matrix from a
 * PipeInventoryCalculator, then builds the column definitions. Each field definition class reads
 * those same lists back from the model in its own constructor and derives every cell on demand.
 * Cells are computed by summing rows or columns of the matrix and converting the result to a
 * display string. The report reuses the total-length column and parses each formatted cell back to
 * a double. The lateral classes follow the same pattern for count and single-cell length columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Linq;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Water.Forms.Support;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    /// <summary>
    /// The model is read-only throughout: the edit, new, remove and reorder-rows flags are false,
    /// and the editing methods do nothing.
    /// </summary>
    public class PipeInventoryTableEditorModel: ElementEditorModelBase, IElementEditorModel, ITableEditorModel, IReportEditorModelEx
    {
        protected IList m_listColumnDefinitions;
        private IList m_diameters;
        private IList m_materials;
        /// <summary>
        /// Indexed as [diameter row, material column], matching the order of Diameters and
        /// Materials.
        /// </summary>
        private double[,] m_totalLengths;
        private IDomainDataSet m_domainDataSet;

        public PipeInventoryTableEditorModel(PipeInventoryCalculator pipeCalculator, IDomainDataSet domainDataSet, NumericPresentationManager anpm)
            : base("PipeInventoryTableEditorModel", anpm)
        {
            // These fields must be set before InitializeColumnDefinitions runs, because every
            // field definition constructor reads Diameters, Materials and TotalLengths back from
            // this model.
            m_totalLengths = pipeCalculator.PipeLengths;
            m_diameters = pipeCalculator.Diameters;
            m_materials = pipeCalculator.Materials;
            m_domainDataSet = domainDataSet;
            InitializeColumnDefinitions();
            Unit diameterDisplayUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Inches);
            // This handler is created only after the columns are built, and GetRowLabelAt depends
            // on it. Row labels must not be requested before construction finishes.
            m_diameterConversionHandler = new NumericConversionHandler(diameterDisplayUnit, DiameterFormatter);
        }

        #region IReportEditorModelEx members

        /// <summary>
        /// The report takes the all-materials total column and prints one field per row, including the
        /// all-diameters row. Each field carries the row label and the value parsed back to a
        /// double.
        /// </summary>
        public virtual IReportGenerator NewReportGenerator(int elementId)
        {
            // Hack to allow only from ColumnDefinitions.Count  -2 when the last column is volume, else -1
            bool hasVolumeColumn = ((ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - 1]).FieldDefinition is PressurePipeInventoryVolumeFieldDefinition;
            // The columns run: diameter, one per material, the all-materials total, then an
            // optional volume column. With 3 materials and no volume there are 5 columns, and the
            // total is at index 4 = 5 - 1. With volume there are 6, and the total is at index 4 =
            // 6 - 2.
            ColumnDefinition columnDefinitionNine = (ColumnDefinition)ColumnDefinitions[ColumnDefinitions.Count - (hasVolumeColumn ? 2 : 1)];

            // The generator gets empty name and title strings and zero ids, because this table is
            // not tied to a single element.
            IReportGenerator generatorMain = new XtraReportGenerator(string.Empty, string.Empty, 0, 0);
            IReportSection sectionReport = new XtraReportSection("PressurePipesInventory", TextManager.Current["PressurePipesInventory"], generatorMain);
            for (int i = 0; i < Count; i++)
            {
                string rowLabel = GetRowLabelAt(i);
                // Cells come back as formatted strings. The last row is the all-diameters sum,
                // because Count includes it.
                string value = (string)columnDefinitionNine.GetValueAt(i);
                NumericFormatter formatter = ((IUnitizedFieldDefinition)columnDefinitionNine.FieldDefinition).NumericFormatterEditorModel().NumericFormatter;

                WaterPipeInventoryReportFieldDefinition reportFieldDefinition =
                    new WaterPipeInventoryReportFieldDefinition(
                    this,
                    new NullUnitizedField(string.Empty,
                    string.Empty, UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit)),
                    string.Empty,
                    value,
                    formatter,
                    rowLabel,
                    double.Parse(value, System.Globalization.CultureInfo.CurrentCulture));

                sectionReport.FieldDefinitions.Add(reportFieldDefinition);
            }

            generatorMain.ReportSections.Add(sectionReport);
            return generatorMain;
        }

        public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return new ReportSectionCollection();
        }

        public IList ReportFieldDefinitions()
        {
            return new ArrayList();
        }

        public string ReportTypeKey
        {
            get
            {
                return Name;
            }
        }

        public string ElementLabel
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        protected override void InitializeFieldDefinitions()
        {
            return;
        }

        protected virtual void InitializeColumnDefinitions()
        {
            // Because this virtual method is called from the base constructor path of this class,
            // an override runs before any derived constructor body.
            m_listColumnDefinitions = new ArrayList();
            // The diameter column shows the row's diameter text or the all-diameters label; it
            // gets the lazily resolved DiameterFormatter.
            ColumnDefinition columnDefinition = new ColumnDefinition(new PressurePipeInventoryDiameterFieldDefinition(this, DiameterFormatter), 18);
            columnDefinition.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Right;

            ColumnDefinitions.Add(columnDefinition);
            FieldDefinitions.Add(columnDefinition.FieldDefinition);

            // Base Column
            NumericFormatter formatter = NumericPresentationManager[GetLengthFormatterName()];

            // Material column i maps to matrix column i, and all of these columns share the length
            // formatter taken from the pipe length field.
            for (int i = 0; i < Materials.Count; i++)
            {
                columnDefinition = new ColumnDefinition(new PressurePipeInventoryLengthPerMaterialFieldDefinition(i, this, formatter), 18);
                columnDefinition.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Right;

                ColumnDefinitions.Add(columnDefinition);
                FieldDefinitions.Add(columnDefinition.FieldDefinition);
            }

            // Total Length
            columnDefinition = new ColumnDefinition(new PressurePipeInventoryLengthPerMaterialFieldDefinition(Materials.Count, this, formatter), 18);
            columnDefinition.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Right;

            ColumnDefinitions.Add(columnDefinition);
            FieldDefinitions.Add(columnDefinition.FieldDefinition);

            // Volume
            string volumeFormatterName = GetVolumeFormatterName();
            // The volume column exists only when a volume formatter name is found.
            // NewReportGenerator checks whether the last column is a volume column to locate the
            // total.
            if (!string.IsNullOrEmpty(volumeFormatterName))
            {
                NumericFormatter volumeFormatter = NumericPresentationManager[volumeFormatterName];
                columnDefinition = new ColumnDefinition(new PressurePipeInventoryVolumeFieldDefinition(this, volumeFormatter), 18);
                columnDefinition.HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Right;

                ColumnDefinitions.Add(columnDefinition);
                FieldDefinitions.Add(columnDefinition.FieldDefinition);
            }
        }

        public double[,] TotalLengths
        {
            get { return m_totalLengths; }
        }

        public IList Diameters
        {
            get { return m_diameters; }
        }

        public IList Materials
        {
            get { return m_materials; }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return true;
            }
        }

        public virtual string GetRowLabelAt(int aindex)
        {
            // Row index Diameters.Count is the extra aggregate row. Any lower index is a diameter
            // converted for display and suffixed with the formatter's unit label, e.g. "6 (in)".
            if (aindex == Diameters.Count)
            {
                return TextManager.Current["AllDiameters"];
            }
            double diameter = (double)Diameters[aindex];
            return m_diameterConversionHandler.ViewStringFromStorageDouble(diameter) + " (" + DiameterFormatter.DisplayUnitLabel + ")";
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public virtual int RowHeaderColumnWidthInCharacters
        {
            get
            {
                return 16;
            }
        }

        private int m_position;
        public override int Position
        {
            get
            {
                return m_position;
            }
            set
            {
                m_position = value;
            }
        }

        public bool IsDirty
        {
            get
            {
                return false;
            }
        }

        protected override string LabelKey
        {
            get
            {
                return "PressurePipeInventory";
            }
        }

        protected override bool IsEditStatusModified()
        {
            return false;
        }

        public virtual int Count
        {
            get
            {
                // One row per diameter plus the all-diameters row. With 4 diameters Count is 5,
                // and index 4 is the aggregate.
                return Diameters.Count + 1;
            }
        }

        public virtual bool AllowEdit
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual bool AllowNew
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual bool AllowRemove
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public virtual int AddNew()
        {
            // Adding rows is not supported; the current position is returned unchanged.
            return Position;
        }

        public virtual int Commit()
        {
            return 0;
        }

        public void RemoveIndices(IList aindices)
        {
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        public void EndEdit()
        {
        }

        protected NumericFormatter DiameterFormatter
        {
            get
            {
                // Resolved on first use and cached. The formatter name comes from the pipe
                // diameter field of whichever pipe element type exists.
                if (m_diameterFormatter == null)
                {
                    m_diameterFormatter = NumericPresentationManager[GetDiameterFormatterName()];
                }
                return m_diameterFormatter;
            }
        }

        protected virtual string GetLengthFormatterName()
        {
            // The length formatter is taken from the "Physical_UserDefinedLength" field of the
            // pipe manager chosen by GetPipeManagerForDerivingFormatters.
            IField pipeLengthField = GetPipeManagerForDerivingFormatters().DomainElementField("Physical_UserDefinedLength", "Physical");
            return ((IDomainField)pipeLengthField).FieldType.NumericFormatterName;
        }

        protected virtual string GetDiameterFormatterName()
        {
            IField pipeDiameterField = GetPipeManagerForDerivingFormatters().DomainElementField("Physical_PipeDiameter", "Physical");
            return ((IDomainField)pipeDiameterField).FieldType.NumericFormatterName;
        }

        protected virtual string GetVolumeFormatterName()
        {
            int domainElementTypeID = 52;
            // Element type 52 is used when the data set type defines it; otherwise the lookup
            // falls back to 12.
            if (!m_domainDataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeID))
            {
                domainElementTypeID = 12;
            }

            IDomainElementManager elementManager = m_domainDataSet.DomainElementManager(domainElementTypeID);
            // The volume formatter name comes from the "Physical_InactiveVolume" field of the
            // chosen element manager.
            IField inactiveVolumeField = elementManager.DomainElementField("Physical_InactiveVolume", "Physical");
            return ((IDomainField)inactiveVolumeField).FieldType.NumericFormatterName;
        }

        protected virtual IDomainElementManager GetPipeManagerForDerivingFormatters()
        {
            int domainElementTypeID = 69;
            // Element type 69 is used when it exists in the data set type; otherwise 14. Both
            // length and diameter formatters derive from the manager chosen here.
            if (!m_domainDataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeID))
            {
                domainElementTypeID = 14;
            }

            return m_domainDataSet.DomainElementManager(domainElementTypeID);
        }

        private NumericFormatter m_diameterFormatter;

        private NumericConversionHandler m_diameterConversionHandler;

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
    }

    /// <summary>
    /// Shared base for unitized read-only columns. Subclasses must assign
    /// m_numericConversionHandler in their constructor, because NumericFormatter, DisplayUnit and
    /// DisplayUnitLabel all read through it.
    /// </summary>
    public abstract class PressurePipeInventoryUnitizedFieldDefinitionBase : FieldDefinitionBase, IUnitizedFieldDefinition
    {
        protected NumericConversionHandler m_numericConversionHandler;
        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_numericConversionHandler; }
        }

        protected NumericFormatter NumericFormatter
        {
            get
            {
                return NumericConversionHandler.Formatter;
            }
        }

        public Unit DisplayUnit
        {
            get
            {
                return NumericFormatter.DisplayUnit;
            }
        }

        public string DisplayUnitLabel
        {
            get
            {
                return DisplayUnit.Label;
            }
        }

        public PressurePipeInventoryUnitizedFieldDefinitionBase(IEditorModel amodel)
            : base(amodel)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        /// <summary>
        /// Writes are ignored, so these columns stay read-only whatever the grid sends.
        /// </summary>
        public override void SetValueAt(int aposition, object avalue)
        {
            return;
        }

        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            // Casts the owning model to PipeInventoryTableEditorModel to reach its presentation
            // manager. A definition owned by any other model type throws InvalidCastException
            // here.
            return new NumericFormatterEditorModel(NumericFormatter.Name, ((PipeInventoryTableEditorModel)EditorModel).NumericPresentationManager);
        }
    }

    public class PressurePipeInventoryDiameterFieldDefinition : PressurePipeInventoryUnitizedFieldDefinitionBase
    {
        public PressurePipeInventoryDiameterFieldDefinition(IEditorModel amodel, NumericFormatter numericFormatter)
            : base(amodel)
        {
            m_diameters = ((PipeInventoryTableEditorModel)amodel).Diameters;
            Unit diameterDisplayUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Inches);
            // Storage values are converted through the inches unit index and then formatted with
            // the formatter passed in.
            m_numericConversionHandler = new NumericConversionHandler(diameterDisplayUnit, numericFormatter);
        }

        public override string Name
        {
            get
            {
                return "PressurePipeInventoryDiameterFieldDefinition";
            }
        }

        public override object GetValueAt(int aposition)
        {
            double diameter = 0.0;
            // The position equal to the diameter count is the aggregate row, which shows a label
            // rather than a number.
            if (aposition == m_diameters.Count)
            {
                return TextManager.Current["AllDiameters"];
            }
            diameter = (double)m_diameters[aposition];

            return NumericConversionHandler.ViewStringFromStorageDouble(diameter);
        }

        private IList m_diameters;

        protected override string DefaultLabel
        {
            get
            {
                return TextManager.Current["diameter"];
            }
        }

    }

    public class WaterLateralInventoryCountFieldDefinition : FieldDefinitionBase
    {
        public WaterLateralInventoryCountFieldDefinition(int columnIndex, IEditorModel amodel)
            : base(amodel)
        {
            // Counts cannot be edited; SetValueAt below also ignores writes.
            ReadOnly = true;
        }

        override public object GetValueAt(int aposition)
        {
            if (Counts == null)
            {
                // The counts list is fetched from the owning WaterLateralInventoryTableEditorModel
                // on first read and cached. The owner must be of that type.
                Counts = ((WaterLateralInventoryTableEditorModel)EditorModel).Counts;
            }
            return Counts[aposition];
        }

        override public void SetValueAt(int aposition, object avalue)
        {
            return;
        }

        public override string Name
        {
            get
            {
                return "WaterLateralInventoryCountFieldDefinition";
            }
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        private ArrayList Counts { get; set; }

        protected override string DefaultLabel
        {
            get
            {
                return TextManager.Current["numberOfLaterals"];
            }
        }
    }

    public class WaterLateralInventoryLengthFieldDefinition : PressurePipeInventoryUnitizedFieldDefinitionBase
    {
        public WaterLateralInventoryLengthFieldDefinition(int columnIndex, IEditorModel amodel, NumericFormatter formatter)
            : base(amodel)
        {
            m_columnIndex = columnIndex;
            m_totalLengths = ((PipeInventoryTableEditorModel)amodel).TotalLengths;
            Unit lengthDisplayUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters);
            // Lengths are converted through the meters unit index before formatting.
            m_numericConversionHandler = new NumericConversionHandler(lengthDisplayUnit, formatter);
        }

        public override object GetValueAt(int aposition)
        {
            // Reads a single matrix cell with no aggregate row handling, so aposition must be a
            // valid matrix row.
            double length = m_totalLengths[aposition, m_columnIndex];
            return NumericConversionHandler.ViewStringFromStorageDouble(length);
        }

        public override string Name
        {
            // The column index is formatted with the invariant culture so the name is the same
            // under every locale.
            get { return "WaterLateralInventoryLengthFieldDefinition_" + m_columnIndex.ToString(CultureInfo.InvariantCulture); }
        }

        protected override string DefaultLabel
        {
            get
            {
                return TextManager.Current["AllSizes"];
            }
        }

        int m_columnIndex;
        double[,] m_totalLengths;
    }


    public class PressurePipeInventoryLengthPerMaterialFieldDefinition : PressurePipeInventoryUnitizedFieldDefinitionBase
    {
        public PressurePipeInventoryLengthPerMaterialFieldDefinition(int columnIndex, IEditorModel amodel, NumericFormatter numericFormatter)
            : base(amodel)
        {
            m_columnIndex = columnIndex;
            m_diameters = ((PipeInventoryTableEditorModel)amodel).Diameters;
            m_materials = ((PipeInventoryTableEditorModel)amodel).Materials;
            m_totalLengths = ((PipeInventoryTableEditorModel)amodel).TotalLengths;
            Unit lengthDisplayUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Meters);
            m_numericConversionHandler = new NumericConversionHandler(lengthDisplayUnit, numericFormatter);
        }

        public override string Name
        {
            get
            {
                return "PressurePipeInventoryUnitizedFieldDefinition_" + m_columnIndex.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override object GetValueAt(int aposition)
        {
            double length = 0.0;
            // There are four cases. Take lengths [[10,20],[30,40]] with 2 diameters and 2
            // materials. Total column, aggregate row: 10+20+30+40 = 100. Total column, row 0:
            // 10+20 = 30. Material 1, aggregate row: 20+40 = 60. Material 0, row 1: the single
            // cell 30.
            if (m_columnIndex == m_materials.Count)
            {
                if (aposition == m_diameters.Count)
                {
                    for (int i = 0; i < m_diameters.Count; i++)
                    {
                        for (int j = 0; j < m_materials.Count; j++)
                        {
                            length += m_totalLengths[i, j];
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < m_materials.Count; j++)
                    {
                        length += m_totalLengths[aposition, j];
                    }
                }
            }
            else
            {
                if (aposition == m_diameters.Count)
                {
                    for (int i = 0; i < m_diameters.Count; i++)
                    {
                        length += m_totalLengths[i, m_columnIndex];
                    }
                }
                else
                {
                    length = m_totalLengths[aposition, m_columnIndex];
                }
            }

            return NumericConversionHandler.ViewStringFromStorageDouble(length);
        }

        protected override string DefaultLabel
        {
            get
            {
                if (m_columnIndex == m_materials.Count)
                {
                    // The total column is labelled with the all-materials text. Other columns use
                    // the material name at their index, which is read with a cast to string.
                    return TextManager.Current["lengthForMaterial", TextManager.Current["allMaterials"]];
                }
                return TextManager.Current["lengthForMaterial", (string)m_materials[m_columnIndex]];
            }
        }

        private int m_columnIndex;
        private IList m_diameters;
        private IList m_materials;
        private double[,] m_totalLengths;
    }

    public class PressurePipeInventoryVolumeFieldDefinition : PressurePipeInventoryUnitizedFieldDefinitionBase
    {
        public PressurePipeInventoryVolumeFieldDefinition(IEditorModel amodel, NumericFormatter numericFormatter)
            : base(amodel)
        {
            m_diameters = ((PipeInventoryTableEditorModel)amodel).Diameters;
            m_materials = ((PipeInventoryTableEditorModel)amodel).Materials;
            m_totalLengths = ((PipeInventoryTableEditorModel)amodel).TotalLengths;
            // Volumes are converted through the gallons unit index before formatting.
            Unit volumeDisplayUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Gallons);
            m_numericConversionHandler = new NumericConversionHandler(volumeDisplayUnit, numericFormatter);
        }

        public override string Name
        {
            get
            {
                return "PressurePipeInventoryVolumeFieldDefinition";
            }
        }

        public override object GetValueAt(int aposition)
        {
            double volume = 0.0;
            // The aggregate row sums over every diameter and material; any other row sums only
            // across the materials of its own diameter.
            if (aposition == m_diameters.Count)
            {
                for (int i = 0; i < m_diameters.Count; i++)
                {
                    for (int j = 0; j < m_materials.Count; j++)
                    {
                        // Pairs with a negative diameter or a negative length are skipped, so they
                        // add nothing to the total.
                        if ((double)m_diameters[i] < 0 || m_totalLengths[i, j] < 0)
                        {
                            continue;
                        }
                        // Each term is pi * (d / 12)^2 / 4 * length. For d = 12 and length 100
                        // this gives pi * 1 / 4 * 100, about 78.54.
                        volume += Math.PI * (Math.Pow(((double)m_diameters[i]) / 12.0, 2) / 4.0) * m_totalLengths[i, j];
                    }
                }
            }
            else
            {
                for (int j = 0; j < m_materials.Count; j++)
                {
                    // The same negative-value skip applies to single-diameter rows.
                    if ((double)m_diameters[aposition] < 0 || m_totalLengths[aposition, j] < 0)
                    {
                        continue;
                    }
                    volume += Math.PI * (Math.Pow(((double)m_diameters[aposition]) / 12.0, 2) / 4.0) * m_totalLengths[aposition, j];
                }
            }

            return NumericConversionHandler.ViewStringFromStorageDouble(volume);
        }

        protected override string DefaultLabel
        {
            get
            {
                return TextManager.Current["volume"];
            }
        }

        private IList m_diameters;
        private IList m_materials;
        private double[,] m_totalLengths;
    }
}
