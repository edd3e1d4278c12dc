/*
 * Holds a color-coding symbology setup for one element type: the field that drives the coding,
 * range and step settings, the color and size used above the range, legend window layout, and a
 * ColorMappingManager with the mapping entries. ToString builds a readable summary. It finds the
 * field's label among the element type's attribute and result fields, then hands the mapping lines
 * to the ColorMappingManager. ReadElement and WriteElement store the settings as XML attributes,
 * followed by the mapping manager's own data. The color-coding ID is kept in its own field beside
 * the base ID, and SetColorCodingID moves the per-definition color-coding data to the new key when
 * the ID changes.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyColorCodingDefinition : ElementSymbologyDefinition
	{
		#region Private Members
		/// <summary>
		/// Stays -1 until the ID setter, FixupIDIfNecessary or SetColorCodingID assigns it; the ID
		/// getter returns this value, not the base one.
		/// </summary>
		private int m_colorCodingId = -1;
		private double m_min;
		private double m_max;
		/// <summary>
		/// Default of 5 matches the default ReadElement uses when the Steps attribute is missing.
		/// </summary>
		private int m_steps = 5;
		/// <summary>
		/// By the (R, G, B, A) order used in ConvertToDrawingColor, this is opaque red.
		/// </summary>
		private DrawingColor m_aboveRangeColor = new DrawingColor(255, 0, 0,255);
		private double m_transparencyCached;
		/// <summary>
		/// Default of 1 matches the fallback in ReadElement.
		/// </summary>
		private double m_aboveRangeSize = 1;
        /// <summary>
        /// Starts at the enum's zero value; ReadElement falls back to Color when the attribute is
        /// absent.
        /// </summary>
        private ElementSymbologyColorCodingOptions m_colorCodingOptions;
        /// <summary>
        /// Built once in the constructor and exposed without a setter, so ReadElement fills this
        /// same instance rather than replacing it.
        /// </summary>
        private ColorMappingManager m_ColorMappingManager;
        private bool m_createdColorCodingLegend = false;
        /// <summary>
        /// Default -1 is also the fallback used when the attribute is missing on read.
        /// </summary>
        private int m_colorCodingLegendId = -1;
        private bool m_boolCreatedColorCodingLegendViewer = false;
        private int m_order = 0;
        /// <summary>
        /// Legend window geometry and column widths; each default here equals the fallback passed
        /// to ReadElement.
        /// </summary>
        private int m_intLegendFormLeft = 0;
        private int m_intLegendFormTop = 0;
        private int m_intLegendFormWidth = 300;
        private int m_intLegendFormHeight = 300;
        private int m_intLegendColorColumnWidth = 5;
		private int m_intLegendOperatorColumnWidth = 5;
		private int m_intLegendValueColumnWidth = 12;
		private int m_intLegendSizeColumnWidth = 5;
		/// <summary>
		/// Persisted by ReadElement and WriteElement, but not copied by InitializeFrom.
		/// </summary>
		private bool m_boolFilterFieldsByActiveSolver = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Starts with the integer ElementID field as the coding field and a mapping manager of
		/// capacity 255. NewColorMappingManager is virtual, so a subclass override runs before that
		/// subclass's own constructor body has set its fields.
		/// </summary>
		public ElementSymbologyColorCodingDefinition(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager) : base(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
			FieldName = new ModelingElementFieldNameProperties("ElementID", TextManager.Current["hms.ElementSymbologyColorCodingDefinitionModelingElementFieldNamePropertiesElementIDLabel"], FieldDataType.Integer);
            m_ColorMappingManager = NewColorMappingManager(255);	
		}
		#endregion

        public override string ToString(IDomainProject project)
        {
            // Adds onto the base description; 500 is only the builder's starting capacity.
            StringBuilder stringBuilder = new StringBuilder(base.ToString(project), 500);
            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(ElementTypeID);
            FieldCollection supportedAttributeFields = domainElementManager.SupportedFields();
            // Result fields are added after attribute fields, so if a name appears in both, the
            // loop below picks the attribute field first.
            supportedAttributeFields.AddRange(domainElementManager.SupportedResultFields());

            string fieldName = this.FieldName.Name;
            IField field = null;
            foreach (IField attributeOrElementField in supportedAttributeFields)
            {
                if (fieldName == attributeOrElementField.Name)
                {
                    field = attributeOrElementField;
                    break;
                }
            }
            // When no supported field matches the stored name, the raw name is shown as the label.
            string label = ((field == null) ? fieldName : field.Label);

            stringBuilder.Append(TextManager.Current["FieldNameFieldLabel"]);
            stringBuilder.Append(": ");
            stringBuilder.AppendLine(label);

            // Any option outside the three cases leaves the text empty and both flags false, so
            // the above-range lines below are skipped.
            string colorCodingOptionsText = string.Empty;
            bool boolAffectsColor = false;
            bool boolAffectsSize = false;
            switch (this.ColorCodingOptions)
            {
                case ElementSymbologyColorCodingOptions.Color:
                    colorCodingOptionsText = TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsColor"];
                    boolAffectsColor = true;
                    break;
                case ElementSymbologyColorCodingOptions.ColorAndSize:
                    colorCodingOptionsText = TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsColorAndSize"];
                    boolAffectsColor = true;
                    boolAffectsSize = true;
                    break;
                case ElementSymbologyColorCodingOptions.Size:
                    colorCodingOptionsText = TextManager.Current["hma.ElementSymbologyColorCodingDefinitionModelColorCodingOptionsSize"];
                    boolAffectsSize = true;
                    break;
            }

            stringBuilder.Append(TextManager.Current["ColorCodingOptionsFieldLabel"]);
            stringBuilder.Append(": ");
            // No line break follows the options text; the next break comes from the AppendLine in
            // the mapping or above-range sections, if either runs.
            stringBuilder.Append(colorCodingOptionsText);

            // Classifies by the type stored in FieldName, not the resolved field. Types not listed
            // are neither qualitative nor continuous and get no above-range lines.
            bool boolIsDiscreteQualitative = false;
            bool boolIsContinuous = false;
            switch (FieldName.FieldDataType)
            {
                case FieldDataType.Boolean:
                case FieldDataType.DomainDataSet:
                case FieldDataType.Percentage:
                case FieldDataType.SelectedItem:
                case FieldDataType.Text:
                    boolIsDiscreteQualitative = true;
                    break;
                case FieldDataType.Real:
                case FieldDataType.Integer:
                case FieldDataType.DateTime:
                    boolIsContinuous = true;
                    break;
            }

            
            // The mapping section is added only when the manager holds at least one entry.
            if (ColorMappingManager.Count > 0)
            {
                stringBuilder.AppendLine();
                NumericFormatter numericFormatter = null;
                bool boolDoubleToLabel = false;
                // Real fields use the project's numeric formatter named by the field type and pass
                // boolDoubleToLabel true. DateTime fields use a DateTimeNumericFormatter. Other
                // types, or an unresolved field, pass a null formatter.
                if (field != null)
                {
                    if (field.FieldDataType == FieldDataType.Real)
                    {
                        boolDoubleToLabel = true;
                        IDomainField domainField = field as IDomainField;
                        numericFormatter = project.NumericPresentationManager[domainField.FieldType.NumericFormatterName];
                    }
                    else if (field.FieldDataType == FieldDataType.DateTime)
                    {
                        numericFormatter = new DateTimeNumericFormatter();
                    }
                }
                stringBuilder.Append(ColorMappingManager.ToString(field, numericFormatter, boolDoubleToLabel, boolIsDiscreteQualitative, boolAffectsColor, boolAffectsSize));
            }
            
            // Above-range settings only apply to continuous types. The color is printed without
            // alpha, so the default prints as [R=255, G=0, B=0].
            if (boolIsContinuous)
            {
                if (boolAffectsColor)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.Append(TextManager.Current["AboveRangeColorFieldLabel"]);
                    stringBuilder.Append(": ");
                    stringBuilder.AppendFormat("[R={0}, G={1}, B={2}]", AboveRangeColor.Red, AboveRangeColor.Green, AboveRangeColor.Blue);
                }

                if (boolAffectsSize)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.Append(TextManager.Current["AboveRangeSizeFieldLabel"]);
                    stringBuilder.Append(": ");
                    stringBuilder.Append(AboveRangeSize);
                }
            }

            return stringBuilder.ToString();
        }   

		#region Public Methods
		/// <summary>
		/// Color.FromArgb unpacks the int as 0xAARRGGBB; for example -65536 (0xFFFF0000) gives
		/// R=255, G=0, B=0, A=255.
		/// </summary>
		public DrawingColor ConvertToDrawingColor(int colorIntegerValue)
		{
			Color color = Color.FromArgb(colorIntegerValue);
			return new DrawingColor(color.R, color.G, color.B, color.A);
		}

		/// <summary>
		/// Inverse of ConvertToDrawingColor: packs the components back into one ARGB int, so the
		/// default red becomes -65536.
		/// </summary>
		public int ConvertToInteger(DrawingColor color)
		{
			return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue).ToArgb();
		}
		#endregion Public Methods

        #region Properties
        public virtual double Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public virtual double Max
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public virtual int Steps
        {
            get { return m_steps; }
            set { m_steps = value; }
        }

        public DrawingColor AboveRangeColor
        {
            get { return m_aboveRangeColor; }
            set { m_aboveRangeColor = value; }
        }

        /// <summary>
        /// The setter writes both the base ID and the local field so they stay equal. It is
        /// protected, so other code changes the ID only through SetColorCodingID or
        /// FixupIDIfNecessary.
        /// </summary>
        public override int ID
        {
            get { return m_colorCodingId; }
            protected set
            {
                base.ID = value;
                m_colorCodingId = value;
            }
        }

        public double TransparencyCached
        {
            get { return m_transparencyCached; }
            set { m_transparencyCached = value; }
        }

        public ElementSymbologyColorCodingOptions ColorCodingOptions
        {
            get { return m_colorCodingOptions; }
            set { m_colorCodingOptions = value; }
        }        

        public double AboveRangeSize
        {
            get { return m_aboveRangeSize; }
            set { m_aboveRangeSize = value; }
        }

        public ColorMappingManager ColorMappingManager
        {
            get { return m_ColorMappingManager; }
        }

        public bool CreatedColorCodingLegend
        {
            get { return m_createdColorCodingLegend; }
            set { m_createdColorCodingLegend = value; }
        }

        public bool CreatedColorCodingLegendViewer
        {
            get { return m_boolCreatedColorCodingLegendViewer; }
            set { m_boolCreatedColorCodingLegendViewer = value; }
        }

        public int ColorCodingLegendID
        {
            get { return m_colorCodingLegendId; }
            set { m_colorCodingLegendId = value; }
        }

        public int Order
        {
            get { return m_order; }
            set { m_order = value; }
        }

        public int LegendFormLeft
        {
            get { return m_intLegendFormLeft; }
            set { m_intLegendFormLeft = value; }
        }

        public int LegendFormTop
        {
            get { return m_intLegendFormTop; }
            set { m_intLegendFormTop = value; }
        }

        public int LegendFormWidth
        {
            get { return m_intLegendFormWidth; }
            set { m_intLegendFormWidth = value; }
        }

        public int LegendFormHeight
        {
            get { return m_intLegendFormHeight; }
            set { m_intLegendFormHeight = value; }
        }

        public int LegendColorColumnWidth
        {
            get { return m_intLegendColorColumnWidth; }
            set { m_intLegendColorColumnWidth = value; }
        }

        public int LegendOperatorColumnWidth 
        {
            get { return m_intLegendOperatorColumnWidth; }
            set { m_intLegendOperatorColumnWidth = value; }
        }

        public int LegendValueColumnWidth 
        {
            get { return m_intLegendValueColumnWidth; }
            set { m_intLegendValueColumnWidth = value; }
        }

        public int LegendSizeColumnWidth 
        {
            get { return m_intLegendSizeColumnWidth; }
            set { m_intLegendSizeColumnWidth = value; }
        }

		public bool FilterFieldsByActiveSolver
		{
			get { return m_boolFilterFieldsByActiveSolver; }
			set { m_boolFilterFieldsByActiveSolver = value; }
		}

        #endregion
		
        /// <summary>
        /// Sets the local ID directly after the base call. Unlike SetColorCodingID, it does not
        /// move any color-coding data held in symbology definitions.
        /// </summary>
        protected override void FixupIDIfNecessary(int id)
        {
            base.FixupIDIfNecessary(id);
            m_colorCodingId = id;
        }

        #region Read/Write
        /// <summary>
        /// Base data is read first. The cast then requires an XML read stream; any other stream
        /// throws InvalidCastException.
        /// </summary>
        public override void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            base.ReadElement(astream, aiVersion);

            IStorageXmlReadStream storage = (IStorageXmlReadStream)astream;

            // Falls back to the current ID. SetColorCodingID does nothing when the value is
            // unchanged; otherwise it re-keys the stored data.
            SetColorCodingID(storage.ReadIntAttribute("ColorCodingID", ID));
            // Min, Max and AboveRangeColor are read with overloads that take no default, unlike
            // the other attributes.
            Min = astream.ReadDoubleAttribute("Min");
            Max = astream.ReadDoubleAttribute("Max");
            Steps = storage.ReadIntAttribute("Steps", 5);
            ColorCodingOptions = (ElementSymbologyColorCodingOptions)storage.ReadIntAttribute("ColorCodingOptions", (int)ElementSymbologyColorCodingOptions.Color);

            AboveRangeColor = ConvertToDrawingColor(astream.ReadIntAttribute("AboveRangeColor"));
            AboveRangeSize = storage.ReadDoubleAttribute("AboveRangeSize", 1);

            CreatedColorCodingLegend = storage.ReadBooleanAttribute("CreatedColorCodingLegend", false);
            ColorCodingLegendID = storage.ReadIntAttribute("ColorCodingLegendID", -1);
            CreatedColorCodingLegendViewer = storage.ReadBooleanAttribute("CreatedColorCodingLegendViewer", false);
            LegendFormLeft = storage.ReadIntAttribute("LegendFormLeft", 0);
            LegendFormTop = storage.ReadIntAttribute("LegendFormTop", 0);
            LegendFormWidth = storage.ReadIntAttribute("LegendFormWidth", 300);
            LegendFormHeight = storage.ReadIntAttribute("LegendFormHeight", 300);
            LegendColorColumnWidth = storage.ReadIntAttribute("LegendColorColumnWidth", 5);
            LegendOperatorColumnWidth = storage.ReadIntAttribute("LegendOperatorColumnWidth", 5);
            LegendValueColumnWidth = storage.ReadIntAttribute("LegendValueColumnWidth", 12);
            LegendSizeColumnWidth = storage.ReadIntAttribute("LegendSizeColumnWidth", 5);
			FilterFieldsByActiveSolver = storage.ReadBooleanAttribute("FilterFieldsByActiveSolver", true);

            // The manager receives the field type of the current FieldName before its Read is
            // called, so it has the definition's type while parsing.
            ColorMappingManager.FieldDataType = FieldName.FieldDataType;
            ColorMappingManager.Read(astream, aiVersion);
        }
        /// <summary>
        /// Writes the same attributes ReadElement reads, then the mapping manager last, matching
        /// the order of the reads.
        /// </summary>
        public override void WriteElement(IStorageWriteStream astream)
        {
            base.WriteElement(astream);

            IStorageXmlWriteStream storage = (IStorageXmlWriteStream)astream;

            // ID is saved under ColorCodingID; ReadElement passes it back through
            // SetColorCodingID.
            storage.WriteAttribute("ColorCodingID", ID);
            storage.WriteAttribute("Min", Min);
            storage.WriteAttribute("Max", Max);
            storage.WriteAttribute("Steps", Steps);
            storage.WriteAttribute("ColorCodingOptions", (int)ColorCodingOptions);

            // The color is stored as one packed ARGB int, e.g. -65536 for opaque red.
            storage.WriteAttribute("AboveRangeColor", ConvertToInteger(AboveRangeColor));
            storage.WriteAttribute("AboveRangeSize", AboveRangeSize);

            storage.WriteAttribute("CreatedColorCodingLegend", CreatedColorCodingLegend);
            storage.WriteAttribute("ColorCodingLegendID", ColorCodingLegendID);
            storage.WriteAttribute("LegendFormLeft", LegendFormLeft);
            storage.WriteAttribute("LegendFormTop", LegendFormTop);
            storage.WriteAttribute("LegendFormWidth", LegendFormWidth);
            storage.WriteAttribute("LegendFormHeight", LegendFormHeight);
            storage.WriteAttribute("CreatedColorCodingLegendViewer", CreatedColorCodingLegendViewer);
            storage.WriteAttribute("LegendColorColumnWidth", LegendColorColumnWidth);
            storage.WriteAttribute("LegendOperatorColumnWidth", LegendOperatorColumnWidth);
            storage.WriteAttribute("LegendValueColumnWidth", LegendValueColumnWidth);
            storage.WriteAttribute("LegendSizeColumnWidth", LegendSizeColumnWidth);
			storage.WriteAttribute("FilterFieldsByActiveSolver", FilterFieldsByActiveSolver);
            ColorMappingManager.Write(astream);
        }
        #endregion

        public override void CopyProperties(ElementSymbologyDefinition asourceDefinition)
        {
        }

        /// <summary>
        /// The base copy runs before the type check, so a wrong type throws ArgumentException after
        /// the base state has already been updated. Only legend flags, legend ID and legend layout
        /// are copied. Range, steps, options, mapping entries and FilterFieldsByActiveSolver are
        /// not copied.
        /// </summary>
        public override void InitializeFrom(ElementSymbologyChild child)
        {
            base.InitializeFrom(child);

            if (!(child is ElementSymbologyColorCodingDefinition))
            {
                throw new ArgumentException("The given parameter is not of type ElementSymbologyColorCodingDefinition.");
            }

            ElementSymbologyColorCodingDefinition colorCodingDefinition = (ElementSymbologyColorCodingDefinition)child;
            CreatedColorCodingLegend = colorCodingDefinition.CreatedColorCodingLegend;
            ColorCodingLegendID = colorCodingDefinition.ColorCodingLegendID;
            CreatedColorCodingLegendViewer = colorCodingDefinition.CreatedColorCodingLegendViewer;
            LegendColorColumnWidth = colorCodingDefinition.LegendColorColumnWidth;
            LegendFormHeight = colorCodingDefinition.LegendFormHeight;
            LegendFormLeft = colorCodingDefinition.LegendFormLeft;
            LegendFormTop = colorCodingDefinition.LegendFormTop;
            LegendFormWidth = colorCodingDefinition.LegendFormWidth;
            LegendOperatorColumnWidth = colorCodingDefinition.LegendOperatorColumnWidth;
            LegendSizeColumnWidth = colorCodingDefinition.LegendSizeColumnWidth;
            LegendValueColumnWidth = colorCodingDefinition.LegendValueColumnWidth;
        }

        /// <summary>
        /// Creates this definition's data slot, keyed by its color-coding ID.
        /// </summary>
        protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
        {
            symbologyDefinition.AddColorCodingData(ID);
        }

        /// <summary>
        /// Returns null for a null definition. The lookup uses the id argument, not this object's
        /// ID.
        /// </summary>
        public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
        {
            if (symbologyDefinition == null)
            {
                return null;
            }

            return symbologyDefinition.GetColorCodingData(id);
        }

        public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
        {
            // The data must be SymbologyDefinitionColorCodingData; any other type throws
            // InvalidCastException at the cast.
            symbologyDefinition.SetColorCodingData(ID, (SymbologyDefinitionColorCodingData)data);
        }

        /// <summary>
        /// Re-keys the color-coding data in each symbology definition visited by the manager. For
        /// each one, it reads the old data, removes the old slot, adds a new one under the new ID
        /// and copies the old values into it. For example, moving from 3 to 7 leaves each
        /// definition's data under key 7 only. The old data is fetched before removal so it can
        /// still be copied.
        /// </summary>
        protected void SetColorCodingID(int colorCodingId)
        {
            if (m_colorCodingId != colorCodingId)
            {
                SymbologyDefinitionsManager.ForEachSymbologyDefinition(delegate(SymbologyDefinition symbologyDefinition)
                {
                    SymbologyDefinitionColorCodingData colorCodingData = symbologyDefinition.GetColorCodingData(m_colorCodingId);
                    symbologyDefinition.RemoveColorCodingData(m_colorCodingId);
                    symbologyDefinition.AddColorCodingData(colorCodingId);
                    SymbologyDefinitionColorCodingData newColorCodingData = symbologyDefinition.GetColorCodingData(colorCodingId);
                    newColorCodingData.CopyFrom(colorCodingData);
                });

                // Assigned after the loop because the delegate reads m_colorCodingId as the old
                // key; setting it first would look up the new key instead.
                ID = colorCodingId;
            }
        }

        /// <summary>
        /// Valid when the stored field name is among the element type's attribute or result fields,
        /// as judged by DoesElementTypeSupportField.
        /// </summary>
        public override bool IsValid(IDomainProject project)
        {
            IDomainElementManager domainElementAttribute = project.DomainDataSet.DomainElementManager(ElementTypeID);
            FieldCollection attributeFields = domainElementAttribute.SupportedFields();
            FieldCollection resultFields = domainElementAttribute.SupportedResultFields();
            return DoesElementTypeSupportField(FieldName.Name, attributeFields, resultFields);
        }

        public override bool CollidesWith(ElementSymbologyChild child)
        {
            // A collision needs both the base condition and another color-coding definition; other
            // child kinds never collide here.
            return base.CollidesWith(child) && (child is ElementSymbologyColorCodingDefinition);
        }

        public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
        {
            // Removes the slot keyed by this object's ID and returns the data that was removed.
            return symDef.RemoveColorCodingData(ID);
        }
        /// <summary>
        /// Overridable factory used by the constructor to build the mapping manager with the given
        /// capacity.
        /// </summary>
        protected virtual ColorMappingManager NewColorMappingManager(int capacity)
        {
            return new ColorMappingManager(capacity);
        }
    }
}
