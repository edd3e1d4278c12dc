/*
 * Copies the rows of a time-of-concentration collection field from one element into another
 * element's collection. In AddAlternativeData it reads every known source label at each row index
 * into a TcDataMemento and hands the list of mementos to the base class. The SetValue override
 * later receives that list and passes it to SetTcData, which clears the target collection and adds
 * one row per memento. For each row it writes the method type and then, depending on that type,
 * copies only that method's values into the target labels. Nearly all per-method length, slope and
 * roughness labels collapse into shared TcMethodType_* labels. The row index, current memento and
 * collections live in fields, so a conversion runs as one sequential pass.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// This class hardcodes the mapping of the tc method data lists from 5.9 to 9.0
    /// </summary>
    public class TcListMap : DynamicAlternatorCollectionFieldMap
    {
        public TcListMap() : base("TcDataList", "TcDataList"){ }

        #region Fields

        /// <summary>
        /// This is the row index used by both GetSourceValue when reading and the private SetValue
        /// when writing. The loops set it before each row, so it always names the row being worked
        /// on.
        /// </summary>
        private int _intCurrentIndex = 0;
        private TcDataMemento _currentTcDataMemento = null;
        private List<TcDataMemento> _fromTcData = null;
        private ICollectionFieldListManager _fromCollection = null;
        private IDictionary<string, IEditField> _FieldMaps = new Dictionary<string, IEditField>();
        /// <summary>
        /// Caches source fields by label for the current _fromCollection only. It is cleared in
        /// AddAlternativeData because a new collection is bound there.
        /// </summary>
        private IDictionary<string, IField> _SourceFieldMaps = new Dictionary<string, IField>();

        private ICollectionFieldListManager _toCollection = null;

        #endregion

        public override void AddAlternativeData(int elementID, int altID, object data, Syrofen.Support.Units.UnitConversionManager.UnitIndex workingUnitIndex)
        {
            // The data object must be the source collection itself; any other type makes this cast
            // throw.
            _fromCollection = (ICollectionFieldListManager)data;
            List<TcDataMemento> TcDataMementoList = new List<TcDataMemento>();

            _SourceFieldMaps.Clear();
            int len = _fromCollection.Count;

            for (int i = 0; i < len; i++)
            {
                // BuildMementoForIndex reads through _intCurrentIndex rather than its index
                // parameter, so this assignment is what actually selects row i.
                _intCurrentIndex = i;
                TcDataMemento currentTcDataMemento = BuildMementoForIndex(i);
                TcDataMementoList.Add(currentTcDataMemento);
            }
            // For an empty source, an empty list is still passed on, and SetTcData then leaves the
            // target untouched.
            base.AddAlternativeData(elementID, altID, TcDataMementoList, workingUnitIndex);
        }

        /// <summary>
        /// Builds a TcDataMemento for the current index in the _fromCollection
        /// </summary>
        /// <returns>returns a memento filled with the values from the current index of the _fromCollection</returns>
        private TcDataMemento BuildMementoForIndex(int index)
        {
            TcDataMemento currentTcDataMemento = new TcDataMemento();
            
            // All 41 labels are read for every row, whatever its method type, so the source
            // collection must expose each of these fields or the read fails. The labels are
            // distinct, so the memento's duplicate check never triggers.
            currentTcDataMemento.SetValue("TcMethodType", GetSourceValue("TcMethodType"));
            currentTcDataMemento.SetValue("CarterType_HydraulicLength", GetSourceValue("CarterType_HydraulicLength"));
            currentTcDataMemento.SetValue("CarterType_Slope", GetSourceValue("CarterType_Slope"));
            currentTcDataMemento.SetValue("EaglesonType_HydraulicLength", GetSourceValue("EaglesonType_HydraulicLength"));
            currentTcDataMemento.SetValue("EaglesonType_Slope", GetSourceValue("EaglesonType_Slope"));
            currentTcDataMemento.SetValue("EaglesonType_ManningsN", GetSourceValue("EaglesonType_ManningsN"));
            currentTcDataMemento.SetValue("EaglesonType_HydraulicRadius", GetSourceValue("EaglesonType_HydraulicRadius"));
            currentTcDataMemento.SetValue("EspeyWinslowType_ChannelFactor", GetSourceValue("EspeyWinslowType_ChannelFactor"));
            currentTcDataMemento.SetValue("EspeyWinslowType_HydraulicLength", GetSourceValue("EspeyWinslowType_HydraulicLength"));
            currentTcDataMemento.SetValue("EspeyWinslowType_Impervious", GetSourceValue("EspeyWinslowType_Impervious"));
            currentTcDataMemento.SetValue("EspeyWinslowType_Slope", GetSourceValue("EspeyWinslowType_Slope"));
            currentTcDataMemento.SetValue("FAAType_OverlandQLength", GetSourceValue("FAAType_OverlandQLength"));
            currentTcDataMemento.SetValue("FAAType_RationalMethodC", GetSourceValue("FAAType_RationalMethodC"));
            currentTcDataMemento.SetValue("FAAType_Slope", GetSourceValue("FAAType_Slope"));
            currentTcDataMemento.SetValue("KirpichPAType_HydraulicLength", GetSourceValue("KirpichPAType_HydraulicLength"));
            currentTcDataMemento.SetValue("KirpichPAType_Slope", GetSourceValue("KirpichPAType_Slope"));
            currentTcDataMemento.SetValue("KirpichPAType_TcMultiplier", GetSourceValue("KirpichPAType_TcMultiplier"));
            currentTcDataMemento.SetValue("KirpichTNType_HydraulicLength", GetSourceValue("KirpichTNType_HydraulicLength"));
            currentTcDataMemento.SetValue("KirpichTNType_Slope", GetSourceValue("KirpichTNType_Slope"));
            currentTcDataMemento.SetValue("KirpichTNType_TcMultiplier", GetSourceValue("KirpichTNType_TcMultiplier"));
            currentTcDataMemento.SetValue("LengthAndVelocityType_HydraulicLength", GetSourceValue("LengthAndVelocityType_HydraulicLength"));
            currentTcDataMemento.SetValue("LengthAndVelocityType_Velocity", GetSourceValue("LengthAndVelocityType_Velocity"));
            currentTcDataMemento.SetValue("ScsLagType_HydraulicLength", GetSourceValue("ScsLagType_HydraulicLength"));
            currentTcDataMemento.SetValue("ScsLagType_Slope", GetSourceValue("ScsLagType_Slope"));
            currentTcDataMemento.SetValue("ScsLagType_ScsCN", GetSourceValue("ScsLagType_ScsCN"));
            currentTcDataMemento.SetValue("Tr55ChannelFlowType_FlowArea", GetSourceValue("Tr55ChannelFlowType_FlowArea"));
            currentTcDataMemento.SetValue("Tr55ChannelFlowType_WettedPerimeter", GetSourceValue("Tr55ChannelFlowType_WettedPerimeter"));
            currentTcDataMemento.SetValue("Tr55ChannelFlowType_Slope", GetSourceValue("Tr55ChannelFlowType_Slope"));
            currentTcDataMemento.SetValue("Tr55ChannelFlowType_ManningsN", GetSourceValue("Tr55ChannelFlowType_ManningsN"));
            currentTcDataMemento.SetValue("Tr55ChannelFlowType_HydraulicLength", GetSourceValue("Tr55ChannelFlowType_HydraulicLength"));
            currentTcDataMemento.SetValue("Tr55ShallowConcentratedFlowType_HydraulicLength", GetSourceValue("Tr55ShallowConcentratedFlowType_HydraulicLength"));
            currentTcDataMemento.SetValue("Tr55ShallowConcentratedFlowType_Slope", GetSourceValue("Tr55ShallowConcentratedFlowType_Slope"));
            currentTcDataMemento.SetValue("Tr55ShallowConcentratedFlowType_isPaved", GetSourceValue("Tr55ShallowConcentratedFlowType_isPaved"));
            currentTcDataMemento.SetValue("Tr55SheetFlowType_ManningsN", GetSourceValue("Tr55SheetFlowType_ManningsN"));
            currentTcDataMemento.SetValue("Tr55SheetFlowType_HydraulicLength", GetSourceValue("Tr55SheetFlowType_HydraulicLength"));
            currentTcDataMemento.SetValue("Tr55SheetFlowType_Slope", GetSourceValue("Tr55SheetFlowType_Slope"));
            currentTcDataMemento.SetValue("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip", GetSourceValue("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip"));
            currentTcDataMemento.SetValue("UserDefinedTcType_TcValue", GetSourceValue("UserDefinedTcType_TcValue"));
            currentTcDataMemento.SetValue("KerbyHathawayType_HydraulicLength", GetSourceValue("KerbyHathawayType_HydraulicLength"));
            currentTcDataMemento.SetValue("KerbyHathawayType_Slope", GetSourceValue("KerbyHathawayType_Slope"));
            currentTcDataMemento.SetValue("KerbyHathawayType_ManningsN", GetSourceValue("KerbyHathawayType_ManningsN"));

            return currentTcDataMemento;
        }

        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            // This casts to the memento list that AddAlternativeData gave the base class; any
            // other value throws InvalidCastException.
            SetTcData((List<TcDataMemento>)sourceVal, toField, toElementID);
        }

        public void SetTcData(List<TcDataMemento> fromData, IField collectionField, int toElementID)
        {
            int numTc = fromData.Count;
            // When there are no mementos, nothing is read, cleared or written back, so the target
            // keeps its current rows.
            if (numTc > 0)
            {
                ICollectionFieldListManager toCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);

                // The rows are cleared before any Add, because the writes below address row i by
                // the memento index. Row i must therefore be the row that Add creates on pass i.
                DeleteCollectionContents(toCollection);

                _fromTcData = fromData;
                // These shared fields let MapField, SetValue and GetField work without parameters.
                // They stay bound to this call's data until the next call replaces them.
                _toCollection = toCollection;

                //Map the values in all of the indexes of the _SourceCollectionList
                //That map into the Tc Data Lists
                for (int i = 0; i < numTc; i++)
                {
                    _intCurrentIndex = i;
                    _currentTcDataMemento = _fromTcData[i];
                    // The stored value is cast directly to the old enum. The new row then gets its
                    // integer value, so the numbering carries over unchanged.
                    global::TcMethodTypeEnum_Old tcType = (global::TcMethodTypeEnum_Old)_currentTcDataMemento.GetValue("TcMethodType");
                    _toCollection.Add();
                    this.SetValue("TcMethodType", (int)tcType);

                    // A type that is not listed here produces a row holding only its method type.
                    switch (tcType)
                    {
                        case global::TcMethodTypeEnum_Old.CarterType:
                            CarterMethod();
                            break;
                        case global::TcMethodTypeEnum_Old.EaglesonType:
                            EaglesonMethod();
                            break;
                        case global::TcMethodTypeEnum_Old.EspeyWinslowType:
                            EspeyMethod();
                            break;
                        case global::TcMethodTypeEnum_Old.FAAType:
                            FAAMethod();
                            break;
                        case global::TcMethodTypeEnum_Old.KerbyHathawayType:
                            KerbyMethod();
                            break;
                        case global::TcMethodTypeEnum_Old.KirpichPAType:
                            KirpichPA();
                            break;
                        case global::TcMethodTypeEnum_Old.KirpichTNType:
                            KirpichTN();
                            break;
                        case global::TcMethodTypeEnum_Old.LengthAndVelocityType:
                            LengthAndVelocity();
                            break;
                        case global::TcMethodTypeEnum_Old.ScsLagType:
                            ScsLag();
                            break;
                        case global::TcMethodTypeEnum_Old.Tr55ChannelFlowType:
                            Tr55Channel();
                            break;
                        case global::TcMethodTypeEnum_Old.Tr55ShallowConcentratedFlowType:
                            Tr55Shallow();
                            break;
                        case global::TcMethodTypeEnum_Old.Tr55SheetFlowType:
                            Tr55Sheet();
                            break;
                        case global::TcMethodTypeEnum_Old.UserDefinedTcType:
                            UserDefined();
                            break;
                    }
                }

                ((IEditField)collectionField).SetValue(toElementID, toCollection);
            }
        }

        private void CarterMethod()
        {
            // Example of the collapse: Carter's slope is copied into the shared
            // TcMethodType_Slope, which Eagleson, FAA and the other methods also fill.
            MapField("CarterType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("CarterType_Slope", "TcMethodType_Slope");
        }

        private void EaglesonMethod()
        {
            MapField("EaglesonType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("EaglesonType_Slope", "TcMethodType_Slope");
            MapField("EaglesonType_ManningsN", "TcMethodType_ManningsN");
            MapField("EaglesonType_HydraulicRadius", "TcMethodType_HydraulicRadius");
        }

        private void EspeyMethod()
        {
            MapField("EspeyWinslowType_ChannelFactor", "EspeyWinslowType_ChannelFactor");
            MapField("EspeyWinslowType_HydraulicLength", "TcMethodType_HydraulicLength");
            // Only the target label differs here: "Impervious" becomes
            // "EspeyWinslowType_PercentImpervious".
            MapField("EspeyWinslowType_Impervious", "EspeyWinslowType_PercentImpervious");
            MapField("EspeyWinslowType_Slope", "TcMethodType_Slope");
        }

        private void FAAMethod()
        {
            MapField("FAAType_OverlandQLength", "FaaType_OverlandQLength");//yep that is the difference
            MapField("FAAType_RationalMethodC", "FaaType_RationalMethodC");//Faa and FAA matter
            MapField("FAAType_Slope", "TcMethodType_Slope");
        }

        private void KerbyMethod()
        {
            MapField("KerbyHathawayType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("KerbyHathawayType_Slope", "TcMethodType_Slope");
            MapField("KerbyHathawayType_ManningsN", "TcMethodType_ManningsN");
        }

        private void KirpichPA()
        {
            MapField("KirpichPAType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("KirpichPAType_Slope", "TcMethodType_Slope");
            MapField("KirpichPAType_TcMultiplier", "TcMethodType_TcMultiplier");
        }

        private void KirpichTN()
        {
            MapField("KirpichTNType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("KirpichTNType_Slope", "TcMethodType_Slope");
            MapField("KirpichTNType_TcMultiplier", "TcMethodType_TcMultiplier");
        }

        private void LengthAndVelocity()
        {
            MapField("LengthAndVelocityType_HydraulicLength", "TcMethodType_HydraulicLength");
            // Velocity keeps its own label; only the length moves to the shared field.
            MapField("LengthAndVelocityType_Velocity", "LengthAndVelocityType_Velocity");
        }

        private void ScsLag()
        {
            MapField("ScsLagType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("ScsLagType_Slope", "TcMethodType_Slope");
            MapField("ScsLagType_ScsCN", "ScsLagType_ScsCN");
        }

        private void Tr55Channel()
        {
            MapField("Tr55ChannelFlowType_FlowArea", "TcMethodType_FlowArea");
            MapField("Tr55ChannelFlowType_WettedPerimeter", "TcMethodType_WettedPerimeter");
            MapField("Tr55ChannelFlowType_Slope", "TcMethodType_Slope");
            MapField("Tr55ChannelFlowType_ManningsN", "TcMethodType_ManningsN");
            MapField("Tr55ChannelFlowType_HydraulicLength", "TcMethodType_HydraulicLength");
        }

        private void Tr55Shallow()
        {
            MapField("Tr55ShallowConcentratedFlowType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("Tr55ShallowConcentratedFlowType_Slope", "TcMethodType_Slope");
            MapField("Tr55ShallowConcentratedFlowType_isPaved", "Tr55ShallowConcentratedFlowType_isPaved");
        }

        private void Tr55Sheet()
        {
            MapField("Tr55SheetFlowType_ManningsN", "TcMethodType_ManningsN");
            MapField("Tr55SheetFlowType_HydraulicLength", "TcMethodType_HydraulicLength");
            MapField("Tr55SheetFlowType_Slope", "TcMethodType_Slope");
            MapField("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip", "Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
        }

        private void UserDefined()
        {
            // The user-entered Tc keeps the same label on both sides.
            MapField("UserDefinedTcType_TcValue", "UserDefinedTcType_TcValue");
        }

        private void MapField(string sourceField, string field)
        {
            // This reads from the memento chosen for the current row, so it is only valid inside
            // the SetTcData loop.
            object val = _currentTcDataMemento.GetValue(sourceField);
            SetValue(field, val);
        }

        private void SetValue(string fieldlabel, object val)
        {
            IEditField ieditField = GetField(fieldlabel);

            // This writes into the row at _intCurrentIndex of _toCollection, which is the row
            // added on the current pass.
            ieditField.SetValue(_intCurrentIndex, val);
        }

        private IEditField GetField(string fieldlabel)
        {
            return (IEditField)_toCollection.Field(fieldlabel);
        }

        private object GetSourceValue(string fieldLabel)
        {
            // The row index comes from shared state, so this call is only valid after
            // AddAlternativeData has set _fromCollection and _intCurrentIndex.
            return GetSourceField(fieldLabel).GetValue(_intCurrentIndex);
        }

        private IField GetSourceField(string fieldLabel)
        {
            if (_SourceFieldMaps.ContainsKey(fieldLabel))
                return _SourceFieldMaps[fieldLabel];

            IField sField = _fromCollection.Field(fieldLabel);
            // The first lookup of a label stores the field, and later rows of the same collection
            // reuse it instead of asking the collection again.
            _SourceFieldMaps.Add(fieldLabel, sField);

            return sField;
        }
    }
}
