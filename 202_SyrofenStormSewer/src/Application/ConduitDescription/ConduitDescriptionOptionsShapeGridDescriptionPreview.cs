/*
 * Supplies a read-only text column for the conduit shape grid whose value for each row is a sample
 * conduit shape label. For a row index it maps the index to a conduit shape value, then finds an
 * existing conduit element with that shape in the domain data set or adds a temporary one. It
 * formats the row's label format against that element's physical fields and display units,
 * substitutes the branch tokens from the options element, and deletes any temporary element again.
 * The constructor does not set DomainDataSet or ConduitDescriptionOptionsElement, so both must be
 * assigned before any value is read. Writing a value always throws.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.ConduitDescription;
using Syrofen.StormSewer.Manager.ConduitDescription;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Application.ConduitDescription
{
    class ConduitDescriptionOptionsShapeGridDescriptionPreview : BindingFieldDefinitionBase
    {
        
        #region Value Editor
        
        /// <summary>
        /// Each read recomputes the label; nothing is cached between rows or calls.
        /// </summary>
        public override object GetValueAt(int aiIndex)
        {
            return GetPreviewValue(aiIndex);
        }

        /// <summary>
        /// Writes are rejected outright; together with ReadOnly being set in the constructor, the
        /// column only displays values.
        /// </summary>
        public override void SetValueAt(int aiIndex, object aobjValue)
        {
            throw new NotSupportedException();
        }
        #endregion
        
        #region Construction/Disposal
        
        public ConduitDescriptionOptionsShapeGridDescriptionPreview(ConduitDescriptionOptionsShapeGridTableEditorModel atableEditorModel, NumericPresentationManager anpm)
            : base(atableEditorModel)               
        {
            // Only the numeric presentation manager comes from the constructor; it supplies the
            // display units used when the label's numbers are formatted.
            m_numericPresentationManager = anpm;
            ReadOnly = true;
        }
        #endregion 

        #region Presentation 
        
        /// <summary>
        /// Gets the field name.
        /// </summary>
        public override string Name
        {
            get { return "ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionPreview"; }
        }
        
        /// <summary>
        /// Gets the field data type.
        /// </summary>
        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }
        
        /// <summary>
        /// Gets the label.
        /// </summary>
        protected override string DefaultLabel
        {
            get { return TextManager.Current["ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionPreview"]; }
        }
                			
        #endregion 

        #region Properties

        /// <summary>
        /// GetPreviewValue reads this to reach the conduit element manager, so it has to be set
        /// before the first value is requested.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }

        /// <summary>
        /// This element supplies the BranchIDStart and BranchElementIDStart values that replace the
        /// branch tokens in each preview label.
        /// </summary>
        public ConduitDescriptionOptionsElement ConduitDescriptionOptionsElement
        {
            get { return m_conduitDescriptionOptionsElement; }
            set { m_conduitDescriptionOptionsElement = value; }
        }
        #endregion 

        #region Conduit Element Helpers

        /// <summary>
        /// Returns the ID of a conduit element whose ConduitShape value equals the shape mapped
        /// from the row index, or -1 when the index has no mapping or no element has that shape.
        /// Dictionary keys and values are compared as parsed integers, and the first match in
        /// enumeration order wins. For example, row 3 maps to 11, so if element 42 has shape 11 the
        /// result is 42.
        /// </summary>
        int GetElementIDfromConduitManager(IDomainElementManager adomainElementManager, int aiIndex)
        {
            int iConduitShapeID = GetConduitShapeIndextoGemID(aiIndex);

            IField theConduitShapeField = adomainElementManager.DomainElementField("ConduitShape", "Physical");
            IDictionary theValues = theConduitShapeField.GetValues();
          
            
            IDictionaryEnumerator it = theValues.GetEnumerator();
            if (-1 == iConduitShapeID)
                return -1;
            while(it.MoveNext())
           {
                if (int.Parse(it.Value.ToString()) == iConduitShapeID)
                    return int.Parse(it.Key.ToString());
           }
            return -1;
        }


        /// <summary>
        /// Fixed lookup from the nine grid rows, 0 through 8, to conduit shape values; any other
        /// index yields -1.
        /// </summary>
        int GetConduitShapeIndextoGemID(int aiIndex)
        {

            switch (aiIndex)
            {
                case 0:
                    return 3;
                case 1:
                    return 2;
                case 2:
                    return 5;
                case 3:
                    return 11;
                case 4:
                    return 20;
                case 5:
                    return 10;
                case 6:
                    return 9;
                case 7:
                    return 0;
                case 8:
                    return 1;

                default:
                    return -1;

            }

        }

        /// <summary>
        /// Adds a new conduit element and sets its ConduitShape to the value mapped from the row,
        /// so the formatter has an element of that shape to read. The caller deletes this element
        /// afterwards.
        /// </summary>
        int AddConduitElement(IDomainElementManager adomainElementManager, int aiIndex)
        {
            int iConduitShapeID = GetConduitShapeIndextoGemID(aiIndex);
            int newConduitID = adomainElementManager.Add();
            IEditField theConduitShapeField = (IEditField)adomainElementManager.DomainElementField("ConduitShape", "Physical");
            theConduitShapeField.SetValue(newConduitID, iConduitShapeID);
            return newConduitID;
            
        }

        /// <summary>
        /// Replaces each occurrence of the branch and branch element tokens with the start numbers
        /// from the options element; a format with neither token is returned unchanged. For
        /// example, with BranchIDStart 1, every BranchID token becomes "1".
        /// </summary>
        private string FormatBranchConduitShapeLabel(string astrFormatString)
        {
            if (astrFormatString.Contains(ConduitShapeLabelFormatParameterNames.BranchID))
            {
                astrFormatString = astrFormatString.Replace(ConduitShapeLabelFormatParameterNames.BranchID, m_conduitDescriptionOptionsElement.BranchIDStart.ToString());
            }

            if (astrFormatString.Contains(ConduitShapeLabelFormatParameterNames.BranchElementID))
            {
                astrFormatString = astrFormatString.Replace(ConduitShapeLabelFormatParameterNames.BranchElementID, m_conduitDescriptionOptionsElement.BranchElementIDStart.ToString());
            }

            return astrFormatString;
        }

        #endregion

        #region CacheManagerPreview

        private string GetPreviewValue(int aiIndex)
        {
            IDomainElementManager theDomainElementManager = m_domainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.ConduitElementManager);
            int iElementID = GetElementIDfromConduitManager(theDomainElementManager, aiIndex);

            // A value of -1 means no temporary element was added; any other value is an ID that
            // must be deleted before returning.
            int iTemporaryID = -1;

            //if it wasn't found
            if (-1 == iElementID)
            {
                //gets added to the conduit manager
                iTemporaryID = AddConduitElement(theDomainElementManager, aiIndex);
                iElementID = iTemporaryID;
            }

         
            // These are the physical conduit fields the shared label formatter needs, plus the
            // catalog conduit manager used for catalog pipes.
            IField theConduitRiseField = theDomainElementManager.DomainElementField("ConduitRise", "Physical");
            IField theConduitShapeField = theDomainElementManager.DomainElementField("ConduitShape", "Physical");
            IField theConduitDiameterField = theDomainElementManager.DomainElementField("ConduitDiameter", "Physical");
            IField theTrapezoidalChannelType_LeftSideSlope = theDomainElementManager.DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical");
            IField theTrapezoidalChannelType_RightSideSlope = theDomainElementManager.DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical");
            IField theTrapezoidalChannelType_BaseWidth = theDomainElementManager.DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical");
            IField theConduitSpan = theDomainElementManager.DomainElementField("ConduitSpan", "Physical");
            IField theCatalogPipeID = theDomainElementManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
            IField theConduitType = theDomainElementManager.DomainElementField("ConduitType", "Physical");
            IField theBottomRadius = theDomainElementManager.DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");
            IField theT_EllField = theDomainElementManager.DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");
            IField theExponentField = theDomainElementManager.DomainElementField("PowerChannelType_PowerExponenet", "Physical");
            ISupportElementManager theCatalogMgr = theDomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            IEditField theConduitShapeLabelField = (IEditField)theDomainElementManager.DomainElementField("Physical_ConduitShapeLabel", "Physical");
            IField theConduitShapeLabelUseElementField = theDomainElementManager.DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");

            // Display units for rise, left side slope and base width come from each field's own
            // numeric formatter, while exponent, triangle height and bottom radius use standard
            // formatters looked up by name.
            Syrofen.Support.Units.Unit theSystemUnitRise = m_numericPresentationManager[((IDomainField)theConduitRiseField).FieldType.NumericFormatterName].DisplayUnit;
            Syrofen.Support.Units.Unit theSystemUnitLeftSideSlope = m_numericPresentationManager[((IDomainField)theTrapezoidalChannelType_LeftSideSlope).FieldType.NumericFormatterName].DisplayUnit;
            Syrofen.Support.Units.Unit theSystemUnitBaseWidth = m_numericPresentationManager[((IDomainField)theTrapezoidalChannelType_BaseWidth).FieldType.NumericFormatterName].DisplayUnit;
            Syrofen.Support.Units.Unit theSystemUnitExponent = m_numericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.PowerPipeExponent)].DisplayUnit;
            Syrofen.Support.Units.Unit theSystemUnitTriangleHeight = m_numericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.TriangleHeight)].DisplayUnit;
            Syrofen.Support.Units.Unit theSystemUnitBottomRadius = m_numericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.BottomRadius)].DisplayUnit;

            // The row's label format comes from the field's editor model, cast to the table editor
            // model type.
            string shapeLabel = ((ConduitDescriptionOptionsShapeGridTableEditorModel)EditorModel).ElementPreviewLabelAt(aiIndex);
            string theConduitShapeLabel = Syrofen.Framework.Support.StormSewerPipeInventoryCalculator.FormatConduitShapeLabel(shapeLabel, theTrapezoidalChannelType_BaseWidth, theCatalogPipeID, theCatalogMgr, theConduitDiameterField, theTrapezoidalChannelType_LeftSideSlope, theTrapezoidalChannelType_RightSideSlope, theConduitShapeField, theConduitSpan, theConduitRiseField, theBottomRadius, theT_EllField, theExponentField, theSystemUnitRise, theSystemUnitExponent, theSystemUnitLeftSideSlope, theSystemUnitBaseWidth, theSystemUnitTriangleHeight, theSystemUnitBottomRadius, iElementID, m_numericPresentationManager, theConduitType);
                    
            // Branch tokens are replaced only after the shared formatter has handled the
            // shape-specific values.
            theConduitShapeLabel = FormatBranchConduitShapeLabel(theConduitShapeLabel);
            // The temporary element is removed only after formatting, since the formatter reads
            // its field values by element ID; an element that already existed is left in place.
            if (-1 != iTemporaryID)
                theDomainElementManager.Delete(iTemporaryID);

            return theConduitShapeLabel;
        }
        #endregion

        #region Data Members

        IDomainDataSet m_domainDataSet;
        NumericPresentationManager m_numericPresentationManager;
        ConduitDescriptionOptionsElement m_conduitDescriptionOptionsElement;
        #endregion 
    }
}
