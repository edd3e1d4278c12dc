/*
 * Turns each catchment's culvert inlet data into culvert endwall support elements and links each
 * catchment to its element. ProcessSourceValue runs first per catchment and alternative. It builds
 * a CulvertData from the catchment fields and registers it under its inlet description; a culvert
 * without a description is named from its label and ID. Differing data already registered under a
 * name gets a numbered suffix. SetValue then reuses the element already created for that name, or
 * creates one from the registered data. It writes the element ID into the target field, endwall ID
 * field and endwall type. SetCurrentDataSet must be called before any of this.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.SUDA
{
    /// <summary>
    /// Converts the a default catchment's conduit culvert data into culvert endwall support elements.
    /// </summary>
    public class ConduitCulvertToSupportElementMap : DynamicAlternatorFieldMap
    {
        /// <summary>
        /// Snapshot of one catchment's culvert coefficients and shape, compared by value to decide
        /// whether two catchments can share one support element.
        /// </summary>
        public class CulvertData 
        {
            public ConduitShapeEnum CulvertShape { get; set; }
            public string InletDescription { get; set; }
            public double K { get; set; }
            public double C { get; set; }            
            public double M { get; set; }
            public double Y { get; set; }

            public double SlopeCorrection { get; set; }
            public double Ke { get; set; }
            public double Kr { get; set; }

            public int EquationForm { get; set; }

            /// <summary>
            /// InletDescription is left out, so entries with different names but the same shape,
            /// coefficients and equation form compare equal. Coefficients match within
            /// DoubleCompare's tolerance, while shape and equation form must match exactly.
            /// </summary>
            public override bool Equals(object obj)
            {
                CulvertData data = (CulvertData)obj;
                return (CulvertShape == data.CulvertShape) &&
                       DoubleCompare(K, data.K) &&
                       DoubleCompare(C, data.C) &&
                       DoubleCompare(M, data.M) &&
                       DoubleCompare(Y, data.Y) &&
                       DoubleCompare(SlopeCorrection, data.SlopeCorrection) &&
                       DoubleCompare(Ke, data.Ke) &&
                       DoubleCompare(Kr, data.Kr)
                       && EquationForm == data.EquationForm;
            }

            /// <summary>
            /// Counts as default when every coefficient is zero and the slope correction is either
            /// 0 or -0.5. Shape and equation form are not considered, so default data creates no
            /// support element.
            /// </summary>
            public bool IsDefaultData()
            {
                return (K == 0 && C == 0 && M == 0 && Y == 0 &&
                        (SlopeCorrection == 0 || SlopeCorrection == -.5) &&
                        Ke == 0 && Kr == 0);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Absolute tolerance of 0.0001, so 0.5 and 0.50005 are equal but 0.5 and 0.5002 are
            /// not.
            /// </summary>
            private bool DoubleCompare(double val1, double val2)
            {
                const double delta = 0.0001;
                return Math.Abs((val1 - val2)) <= delta;                
            }
        }

        #region Private Data Members
        private IDomainDataSet _CurrentDataSet;
        /// <summary>
        /// Inlet name to the culvert data registered under it. Names are made unique by
        /// CulvertDataExistsInGivenForm before an entry is added.
        /// </summary>
        private Dictionary<string, CulvertData> _CulvertDataMap = new Dictionary<string, CulvertData>();
        /// <summary>
        /// Inlet name to the ID of the support element already created for it, so later catchments
        /// with that name reuse the element.
        /// </summary>
        private Dictionary<string, int> _InletDescriptionToSupportElementIDMap = new Dictionary<string, int>();
        /// <summary>
        /// Catchment alternative fields cached by field name; the alternative is reset on each use.
        /// </summary>
        private Dictionary<string, IAlternativeField> _CulvertDomainElementFieldsMap = new Dictionary<string, IAlternativeField>();
        private Dictionary<string, IEditField> _CulvertSupportElementFieldsMap = new Dictionary<string, IEditField>();
        private const int NONE = -1;
        private const int CATCHMENT_ALTERNATIVE_TYPE = 4;
        private const int CATCHMENT_ELEMENT_TYPE = 3;
        private const int CULVERT_ENDWALL_SUPPORT_ELEMENT_TYPE = 180;
        private const int NO_ALTERNATIVE_ID = 0;
        private ISupportElementManager _CulvertElementManager;
        private IAlternativeField _EndWallIDField;
        private IAlternativeField _EndWallTypeField;
        private IField _LabelField;

        #endregion
        #region Constructors

        public ConduitCulvertToSupportElementMap() : base(
            "InletDescription",
            "CulvertHeadwallID")
        { }

        public void SetCurrentDataSet(IDomainDataSet dataSet)
        {
            _CurrentDataSet = dataSet;
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Returns the inlet name the catchment should be linked by, which SetValue later receives
        /// as its source value. A non-empty description is registered even when its data is
        /// default, while an unnamed culvert is registered only when its data is not default.
        /// </summary>
        public override object ProcessSourceValue(int elementID, int altID, object value)
        {
            string inletDefinition = value as string;
            if (!string.IsNullOrEmpty(inletDefinition))
            {
                CulvertData data = GetCurrentCulvertData(elementID, altID, inletDefinition);
                // If the name already holds equal data, nothing is added and the existing name is
                // reused; otherwise the loop may have suffixed the name, and the data is added
                // under it.
                if(!CulvertDataExistsInGivenForm(data, ref inletDefinition, 0))
                {
                    _CulvertDataMap.Add(inletDefinition, data);
                }
                return inletDefinition;
            }
            
            if (IsCulvert(elementID, altID))
            {
                // Just record the label for the culvert and try updating the wing wall description again based on this
                string currentInletDescription = GetElementLabel(elementID);
                CulvertData data = GetCurrentCulvertData(elementID, altID, currentInletDescription);
                if (!data.IsDefaultData())
                {
                    if (!CulvertDataExistsInGivenForm(data, ref currentInletDescription, 0))
                    {
                        _CulvertDataMap.Add(currentInletDescription, data);
                    }
                    return currentInletDescription;
                }
                // Default data on an unnamed culvert keeps the original empty value, so SetValue
                // writes nothing for it.
                return value;
            }
            // Catchments that are not culverts and have no description pass their value through
            // unchanged.
            return value;
        }

        /// <summary>
        /// Builds a name such as "CM-1 (42)" from label "CM-1" and element ID 42.
        /// </summary>
        private string GetElementLabel(int elementID)
        {
            string label = (string)LabelField.GetValue(elementID);
            return string.Format("{0} ({1})", label, elementID);
        }

        /// <summary>
        /// Recursive search for a usable name. It returns true when the name already holds equal
        /// data, and false when the name is free. Each clash with different data advances the
        /// suffix, updates currentData.InletDescription and retries, so inletDefinition ends as the
        /// name the caller should use.
        /// </summary>
        private bool CulvertDataExistsInGivenForm(CulvertData currentData, ref string inletDefinition, int index)
        {
            if (_CulvertDataMap.ContainsKey(inletDefinition))
            {
                CulvertData previousData = _CulvertDataMap[inletDefinition];
                if (currentData.Equals(previousData))
                {
                    return true;
                }

                UpdateInletDefinitionLabel(ref inletDefinition, ref index);
                currentData.InletDescription = inletDefinition;
                return CulvertDataExistsInGivenForm(currentData, ref inletDefinition, index);
            }
            return false;
        }

        private bool IsCulvert(int elementID, int altID)
        {
            return GetFieldValue<bool>(elementID: elementID, altID: altID, field: "isCulvert");
        }

        /// <summary>
        /// Suffix sequence for a base name "A": index 0 appends to give "A--2" and sets index 1.
        /// Index 1 replaces "--2" with "--3" to give "A--3", and index 2 turns "--3" into "--4".
        /// The index therefore always tracks the suffix currently in the name.
        /// </summary>
        private void UpdateInletDefinitionLabel(ref string inletDefinition, ref int index)
        {
            if (index == 0)
            {
                // No centerline was found in the original name so just append the first centerline string.
                inletDefinition += "--2";
                ++index;
                return;
            }
            int currentCenterLine = index + 1;
            int nextCenterLine = currentCenterLine + 1;
            const string centerLineFormat = "--{0}";
            string priorCenter = string.Format(centerLineFormat,
                currentCenterLine);
            string nextCenterline = string.Format(centerLineFormat,
                nextCenterLine);
            inletDefinition = inletDefinition.Replace(priorCenter, nextCenterline);
            ++index;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Reads every culvert field under the given alternative into a new CulvertData tagged with
        /// the inlet description.
        /// </summary>
        private CulvertData GetCurrentCulvertData(int elementID, int altID, string inletDescription)
        {
            CulvertData data = new CulvertData();
            data.InletDescription = inletDescription;
            data.CulvertShape = GetFieldValue<ConduitShapeEnum>(elementID, altID, "ConduitShape");
            data.C = GetFieldValue<double>(elementID, altID, "CulvertC");
            data.K = GetFieldValue<double>(elementID, altID, "CulvertK");
            data.Ke = GetFieldValue<double>(elementID, altID, "CulvertKe");
            data.Kr = GetFieldValue<double>(elementID, altID, "CulvertKr");
            data.M = GetFieldValue<double>(elementID, altID, "CulvertM");
            data.Y = GetFieldValue<double>(elementID, altID, "CulvertY");
            data.SlopeCorrection = GetFieldValue<double>(elementID, altID, "CulvertSlopeCorrection");
            data.EquationForm = GetFieldValue<int>(elementID, altID, "CulvertEquationForm");
            return data;
        }

        private T GetFieldValue<T>(int elementID, int altID, string field)
        {
            return (T)GetDomainElementField(altID, field).GetValue(elementID);
        }

        /// <summary>
        /// One field object is shared per name across alternatives, so a cached field has its
        /// ActiveAlternativeID reset before each read. A new field is created already bound to
        /// altID.
        /// </summary>
        private IField GetDomainElementField(int altID, string fieldName)
        {
            IAlternativeField field;
            if (_CulvertDomainElementFieldsMap.ContainsKey(fieldName))
            {
                field = _CulvertDomainElementFieldsMap[fieldName];
                field.ActiveAlternativeID = altID;
                return field;
            }

            IAlternativeField newField = InitializeAlternativeField(altID, fieldName);
            _CulvertDomainElementFieldsMap.Add(fieldName, newField);
            return newField;
        }

        private IAlternativeField InitializeAlternativeField(int altID, string fieldName)
        {
            return (IAlternativeField)_CurrentDataSet.FieldManager.AlternativeField(
                fieldName,
                CATCHMENT_ALTERNATIVE_TYPE,
                CATCHMENT_ELEMENT_TYPE,
                altID);
        }

        /// <summary>
        /// Resolves the inlet name to a support element ID, reusing a created element first and
        /// otherwise creating one from non-default registered data. The target field, endwall type
        /// and endwall ID are written only when an ID was found.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            string inletDefinition = sourceVal as string;
            if (!string.IsNullOrEmpty(inletDefinition))
            {
                int culvertID = NONE;
                if (_InletDescriptionToSupportElementIDMap.ContainsKey(inletDefinition))
                {
                    culvertID = _InletDescriptionToSupportElementIDMap[inletDefinition];
                }
                else if(_CulvertDataMap.ContainsKey(inletDefinition))
                {
                    CulvertData curData = _CulvertDataMap[inletDefinition];
                    if (!curData.IsDefaultData())
                    {
                        culvertID = CreateSupportElement(_CulvertDataMap[inletDefinition]);
                    }
                }
                
                if (culvertID != NONE)
                {
                    base.SetValue(culvertID, fromElementID, toElementID, toField, altID);
                    // The endwall fields are created with no alternative, so the active
                    // alternative is set before each write.
                    EndWallTypeField.ActiveAlternativeID = altID;
                    ((IEditField)EndWallTypeField).SetValue(toElementID, 1);
                    EndWallIDField.ActiveAlternativeID = altID;
                    ((IEditField)EndWallIDField).SetValue(toElementID, culvertID);
                }
            }
        }

        /// <summary>
        /// Adds a new endwall element, copies the name, coefficients, equation form and translated
        /// barrel shape into it, then records its ID. A later SetValue for the same name reuses
        /// this element instead of adding another.
        /// </summary>
        private int CreateSupportElement(CulvertData data)
        {
            int culvertID = CulvertElementManager.Add();
            SetFieldValue(culvertID, "Label", data.InletDescription);
            SetFieldValue(culvertID, "CulvertInletCoefficients_InletDescription", data.InletDescription);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertC", data.C);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertK", data.K);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertKe", data.Ke);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertKr", data.Kr);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertM", data.M);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertSlopeCorrection", data.SlopeCorrection);
            SetFieldValue(culvertID, "CulvertInletCoefficients_CulvertY", data.Y);
            SetFieldValue(culvertID, "InletEquationForm", data.EquationForm);
            SetFieldValue(culvertID, "BarrelShape", 
                GetCulvertShapeFromConduitShape(data.CulvertShape));
            _InletDescriptionToSupportElementIDMap.Add(data.InletDescription, culvertID);
            return culvertID;
        }

        /// <summary>
        /// Translates a conduit shape into the numeric barrel shape written to the support element.
        /// Shapes with no case fall through to 0, the same value as a circular conduit.
        /// </summary>
        private int GetCulvertShapeFromConduitShape(ConduitShapeEnum conduitShape)
        {
            int culvertShape = 0;
            switch (conduitShape)
            {
                case ConduitShapeEnum.CircularConduitType:
                    culvertShape = 0;
                    break;
                case ConduitShapeEnum.BoxConduitType:
                    culvertShape = 3;
                    break;
                case ConduitShapeEnum.GenericConduitType:
                case ConduitShapeEnum.RectangularChannelType:
                    culvertShape = 1;
                    break;
                case ConduitShapeEnum.EllipseConduitType:
                    culvertShape = 2;
                    break;
                case ConduitShapeEnum.Ellipse:
                    culvertShape = 8;
                    break;
                case ConduitShapeEnum.ArchFrenchedCasing:
                    culvertShape = 9;
                    break;
                case ConduitShapeEnum.LowProfileArch:
                    culvertShape = 10;
                    break;
                case ConduitShapeEnum.HighProfileArch:
                    culvertShape = 11;
                    break;
                case ConduitShapeEnum.Pipe_Arch_18:
                    culvertShape = 24;
                    break;
                case ConduitShapeEnum.Pipe_Arch_25:
                    culvertShape = 25;
                    break;
                case ConduitShapeEnum.Pipe_Arch_31:
                    culvertShape = 26;
                    break;
                case ConduitShapeEnum.Pipe_Arch_38:
                    culvertShape = 27;
                    break;
            }
            return culvertShape;
        }

        /// <summary>
        /// Created on first use from the current data set, so SetCurrentDataSet must come first.
        /// </summary>
        private ISupportElementManager CulvertElementManager
        {
            get
            {
                if (_CulvertElementManager == null)
                {
                    _CulvertElementManager = _CurrentDataSet.SupportElementManager(CULVERT_ENDWALL_SUPPORT_ELEMENT_TYPE);
                }
                return _CulvertElementManager;
            }
        }

        private void SetFieldValue(int elementID, string fieldName, object val)
        {
            GetSupportElementField(fieldName).SetValue(elementID, val);
        }

        private IEditField GetSupportElementField(string fieldName)
        {
            if (_CulvertSupportElementFieldsMap.ContainsKey(fieldName))
            {
                return _CulvertSupportElementFieldsMap[fieldName];
            }
            // The label is a modeling element field on support elements, not a support element
            // field, so it needs a different lookup.
            if (fieldName == "Label")
            {
                return (IEditField)_CurrentDataSet.FieldManager.ModelingElementField(fieldName,
                    ModelingElementType.SupportElement, CULVERT_ENDWALL_SUPPORT_ELEMENT_TYPE);
            }
            return (IEditField)_CurrentDataSet.FieldManager.SupportElementField(fieldName, CULVERT_ENDWALL_SUPPORT_ELEMENT_TYPE);
        }

        /// <summary>
        /// Label of catchment domain elements, used to name culverts that have no inlet
        /// description.
        /// </summary>
        private IField LabelField
        {
            get
            {
                if (_LabelField == null)
                {
                    _LabelField = _CurrentDataSet.FieldManager.ModelingElementField("Label",
                        ModelingElementType.DomainElement,
                        CATCHMENT_ELEMENT_TYPE);
                }
                return _LabelField;
            }
        }

        private IAlternativeField EndWallIDField
        {
            get
            {
                if (_EndWallIDField == null)
                {
                    const int CATCHMENT_DOMAIN_ELEMENT_TYPE = 3;
                    _EndWallIDField = (IAlternativeField)_CurrentDataSet.FieldManager.AlternativeField(
                        "CulvertEndwallID",
                        CATCHMENT_ALTERNATIVE_TYPE,
                        CATCHMENT_DOMAIN_ELEMENT_TYPE,
                        NO_ALTERNATIVE_ID);
                }
                return _EndWallIDField;
            }
        }

        private IAlternativeField EndWallTypeField
        {
            get
            {
                if (_EndWallTypeField == null)
                {
                    const int CATCHMENT_DOMAIN_ELEMENT_TYPE = 3;
                    _EndWallTypeField = (IAlternativeField)_CurrentDataSet.FieldManager.AlternativeField(
                        "DownstreamEndwallDefinitionType",
                        CATCHMENT_ALTERNATIVE_TYPE,
                        CATCHMENT_DOMAIN_ELEMENT_TYPE,
                        NO_ALTERNATIVE_ID);
                }
                return _EndWallTypeField;
            }
        }
        #endregion
    }
}
