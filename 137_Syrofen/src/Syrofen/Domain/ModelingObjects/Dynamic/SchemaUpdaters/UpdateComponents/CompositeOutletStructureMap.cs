/*
 * Updates composite outlet structure support elements after the main data has moved.
 * InitializeFieldMaps renames the headwater and tailwater range fields. SetData visits every
 * composite structure; for those found in CompositeIDToPondOutletID it fixes tailwater settings,
 * links the structure to the pond upstream of its pond outlet and replaces a calculated headwater
 * range with a user-defined one. It also records the pond at the far end of the outlet's link and
 * rewrites each outlet list row. Structures missing from the dictionary are deleted. The
 * dictionary must be assigned before SetData runs, since SetData uses it without a null check.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// CompositeStructure SupportElement updater
    /// </summary>
    public class CompositeOutletStructureMap : SupportElementMap
    {
        #region Private Fields

        /// <summary>
        /// Set in SetData and then used by SetCollectionValues for each structure.
        /// </summary>
        IEditField _OutletListField;
        /// <summary>
        /// Maps a composite structure id to its pond outlet node id; supplied by the caller through
        /// the property.
        /// </summary>
        Dictionary<int, int> _CompositeIDToPondOutletID;
        /// <summary>
        /// Both link node fields are fetched on first use by their properties.
        /// </summary>
        IEditField _LinkDownstreamIdField;
        IEditField _LinkUpstreamIdField;
        /// <summary>
        /// Translation table for LandaVioion values: 0 becomes 1, 1 becomes 2 and 2 becomes 0.
        /// </summary>
        Dictionary<int, int> _OldLandaVioionNewLandaVioion;
       

        #endregion

        #region Constructors: Public

        /// <summary>
        /// Constructor: Initializes the file map.
        /// </summary>
        public CompositeOutletStructureMap()
            : base(2,2, MapMethod.OverrideElement) 
        {
            // Filled in the constructor, so the table exists before any outlet row is rewritten.
            InitializeLandaVioionMap();
        }

        #endregion

        #region Public Methods
        public Dictionary<int, int> CompositeIDToPondOutletID
        {
            get { return _CompositeIDToPondOutletID; }
            set { _CompositeIDToPondOutletID = value; }
        }
        #endregion

        #region SupportElementMap Methods

        protected override void InitializeFieldMaps()
        {
            // The two override-range flags are written into HeadwaterType and
            // InterconnectedPondType through conditional maps given 0 and 1.
            FieldMaps.Add(new SupportElementConditionalFieldMap(@"CompositeOutletStructure_OverrideHwRange", @"HeadwaterType", SourceElementType, ElementType, 0, 1));
            FieldMaps.Add(new SupportElementConditionalFieldMap(@"CompositeOutletStructure_OverrideTwRange", @"InterconnectedPondType", SourceElementType, ElementType, 0, 1));
            // Headwater minimum, maximum and step go to the user-defined range fields; the
            // tailwater ones go to the interconnected-ponds range fields.
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_MinHeadwaterElevation", @"UserDefinedType_Minimum", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_MaxHeadwaterElevation", @"UserDefinedType_Maximum", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_HeadwaterStep", @"UserDefinedType_Step", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_MinTailwaterElevation", @"InterconnectedPondsType_Minimum", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_MaxTailwaterElevation", @"InterconnectedPondsType_Maximum", SourceElementType, ElementType));
            FieldMaps.Add(new SupportElementFieldMap(@"CompositeOutletStructure_TailwaterStep", @"InterconnectedPondsType_Step", SourceElementType, ElementType));
        }

        protected override void SetData()
        {
            // The base copy runs first, so the corrections below overwrite values the field maps
            // have already written.
            base.SetData();

            ISupportElementManager compositeStructureMgr = DataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
            HmIDCollection compositeStructElementIDs = compositeStructureMgr.ElementIDs();
            IEditField outfallBasePondIDFld = (IEditField)DataSet.FieldManager.SupportElementField(@"UsePondType_Pond", 2);
            IEditField pondOutfallIDFld = (IEditField)DataSet.FieldManager.SupportElementField(@"UsePondOutfallType_PondOutfallID", 2);

            IEditField tailwaterTypeFld =  DataSet.FieldManager.SupportElementField(@"TailwaterType", 2) as IEditField;
            IEditField isInterconnectedPondFld =  DataSet.FieldManager.SupportElementField(@"InterconnectedPondType", 2) as IEditField;
            IEditField intPonIntervalFld = DataSet.FieldManager.SupportElementField(@"InterconnectedPondsType_Step", 2) as IEditField;
            IEditField headwaterTypeFld =  DataSet.FieldManager.SupportElementField(@"HeadwaterType", 2) as IEditField;
            IEditField userDefMinFld =  DataSet.FieldManager.SupportElementField(@"UserDefinedType_Minimum", 2) as IEditField;
            IEditField userDefMaxFld =  DataSet.FieldManager.SupportElementField(@"UserDefinedType_Maximum", 2) as IEditField;
            IEditField userDefStepFld = DataSet.FieldManager.SupportElementField(@"UserDefinedType_Step", 2) as IEditField;
            IEditField intPonMinElevFld = DataSet.FieldManager.SupportElementField(@"InterconnectedPondsType_Minimum", 2) as IEditField;
            IEditField intPonMaxElevFld = DataSet.FieldManager.SupportElementField(@"InterconnectedPondsType_Maximum", 2) as IEditField;
            
            // Stored in a field so SetCollectionValues can read and write each structure's list.
            _OutletListField = DataSet.FieldManager.SupportElementField(@"OutletStructureList", 2) as IEditField;
            
            foreach (int compositeStructElementID in compositeStructElementIDs)
            {
                // Only structures with a known pond outlet are updated; the rest are deleted in
                // the else branch.
                if (_CompositeIDToPondOutletID.ContainsKey(compositeStructElementID))
                {
                    // Every mapped structure gets tailwater type 2 and has its interconnected-pond
                    // flag cleared, whatever the base copy wrote.
                    tailwaterTypeFld.SetValue(compositeStructElementID, 2);
                    isInterconnectedPondFld.SetValue(compositeStructElementID, 0);

                    int pondOutletID = _CompositeIDToPondOutletID[compositeStructElementID];
                    IField upStreamPondFld = DataSet.FieldManager.DomainElementField(@"Physical_UpstreamPondID", 4, 8);
                    // Reads the upstream pond id of the pond outlet node, which may be null.
                    object val = upStreamPondFld.GetValue(pondOutletID);

                    // A null upstream pond leaves the pond reference and the headwater range
                    // unchanged.
                    if(val != null)
                    {
                        outfallBasePondIDFld.SetValue(compositeStructElementID, val);
                        int useCalculatedOffsetElevation = (int) headwaterTypeFld.GetValue(compositeStructElementID);
                        // A headwater type of 1 is switched to 0 and given an explicit range. The
                        // pond node's bottom and top in feet become the minimum and maximum, with
                        // a step from AdjustRangeIncrement. For example, 100 to 105 ft gives a
                        // step of 0.5.
                        if(useCalculatedOffsetElevation == 1)
                        {
                            headwaterTypeFld.SetValue(compositeStructElementID, 0);
                            double min, max;
                            GarvivikLibrary.GetTopAndBottomOfNode((int) val, DataSet, UnitConversionManager.UnitIndex.Feet, out min, out max);
                            double interval = AdjustRangeIncrement(min,max);

                            userDefMinFld.SetValue(compositeStructElementID, min);
                            userDefStepFld.SetValue(compositeStructElementID, interval);
                            userDefMaxFld.SetValue(compositeStructElementID, max); 
                        }
                    }

                    // get downstream link and its downstream pond
                    IDomainDataSetSearch domainSearch = (IDomainDataSetSearch)DataSet;
                    // The first outgoing link is preferred, taking its stop node. Without one, the
                    // first incoming link is used, taking its start node.
                    HmIDCollection downStreamLink = domainSearch.GetOutcomingLinkIDsFromNode(pondOutletID);
                    int downStreamLinkID = -1;
                    int downStreamPondID = -1;
                    if(downStreamLink.Count > 0)
                    {
                        downStreamLinkID  = downStreamLink[0];
                        downStreamPondID = (int) LinkDownstreamIdField.GetValue(downStreamLinkID);
                    }
                    else
                    {
                        //if no downstream link, get upstream link
                        downStreamLink = domainSearch.GetIncomingLinkIDsToNode(pondOutletID);
                        if(downStreamLink.Count > 0)
                        {
                            downStreamLinkID  = downStreamLink[0];
                            downStreamPondID = (int) LinkUpstreamIdField.GetValue(downStreamLinkID);
                        }
                    }
                    // A value of -1 means neither direction had a link, so the pond outfall id is
                    // left as it was.
                    if(downStreamPondID != -1)
                    {
                        pondOutfallIDFld.SetValue(compositeStructElementID, downStreamPondID);
                    }
                    // Outlet rows are rewritten only for structures that have a pond outlet entry.
                    SetCollectionValues(compositeStructElementID);
                }
                else
                {
                    // invalid engineering data, delete this support element
                    compositeStructureMgr.Delete(compositeStructElementID);
                }
            }

           
        }

        /// <summary>
        /// Uses a limit of 11, so the range spans at most 10 whole steps.
        /// </summary>
        private double AdjustRangeIncrement(double minimum, double maximum)
        {
            return AdjustRangeIncrement(minimum, maximum, 11);
        }
        
        /// <summary>
        /// Grows the interval from 0.5 in steps of 0.1 until the range divided by the interval
        /// floors below the limit. The loop runs at least once, so a zero or negative range returns
        /// 0.5. Example: a range of 12 fails at 1.0, since 12 / 1.0 = 12, and stops at 1.1, since
        /// 12 / 1.1 floors to 10.
        /// </summary>
        private double AdjustRangeIncrement(double minimum, double maximum, int aintLimit)
        {
            int nSteps = 0;
            double interval = 0.4;
            double dblIncrement = 0.1;

            do
            {
                interval = interval + dblIncrement;
                nSteps = (int)Math.Floor((maximum - minimum)/interval);
            } while (nSteps >= aintLimit);
            return interval;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Cached after the first lookup; gives a link's stop node id, which SetData uses as the
        /// downstream pond.
        /// </summary>
        protected IEditField LinkDownstreamIdField
        {
            get
            {
                if (_LinkDownstreamIdField == null)
                {
                    _LinkDownstreamIdField = DataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 21) as IEditField;
                }
                return _LinkDownstreamIdField;
            }
        }

        /// <summary>
        /// Cached after the first lookup; gives a link's start node id, used when only an incoming
        /// link exists.
        /// </summary>
        protected IEditField LinkUpstreamIdField
        {
            get
            {
                if (_LinkUpstreamIdField == null)
                {
                    _LinkUpstreamIdField = DataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 21) as IEditField;
                }
                return _LinkUpstreamIdField;
            }
        } 
        #endregion

        #region Helper Methods
        private void InitializeLandaVioionMap()
        {
            _OldLandaVioionNewLandaVioion = new Dictionary<int, int>();
            _OldLandaVioionNewLandaVioion.Add(0, 1);
            _OldLandaVioionNewLandaVioion.Add(1, 2);
            _OldLandaVioionNewLandaVioion.Add(2, 0);
        }
        
        /// <summary>
        /// Rewrites every row of a structure's outlet list. Each row gets a new Guid, downstream
        /// outlet "TW", the translated LandaVioion, the weir coefficient as its discharge
        /// coefficient and a per-type numbered outlet id. The edited list is written back; an empty
        /// list is left as it is.
        /// </summary>
        private void SetCollectionValues(int id)
        {
            ICollectionFieldListManager oList = (ICollectionFieldListManager)(_OutletListField).GetValue(id);
            int listCount = oList.Count;
            if (listCount > 0)
            {
                IEditField guidlFld = (IEditField)oList.Field(@"OutletStructureList_Guid");
                IEditField downstreamOutletIDFld = (IEditField)oList.Field(@"OutletStructureList_DownstreamOutletID");
                    
                IEditField outlstructureidFld = (IEditField)oList.Field(@"OutletStructureList_OutletID");
                IEditField landaVioionFld = (IEditField)oList.Field(@"LandaVioion");
                IUnitizedField weirCoeffFld =  oList.Field(@"WeirType_WeirCoefficient") as IUnitizedField;
                IEditField dischargeCoeffFld = (IEditField)oList.Field(@"WeirType_DischargeCoefficient");
                IEnumeratedField outStructType = (IEnumeratedField)oList.Field(@"OutletStructureType");

                // Text keys per outlet type, resolved through TextManager into labels. Every row's
                // type must be one of these six, or the dictionary lookup throws.
                IDictionary<int, string> typeStringMap = new Dictionary<int, string>();
                typeStringMap.Add((int)OutletStructureType.Orifice, @"outletstructuretype_orificetype");
                typeStringMap.Add((int) OutletStructureType.Riser, @"outletstructuretype_risertype");
                typeStringMap.Add((int) OutletStructureType.Weir, @"outletstructuretype_weirtype");
                typeStringMap.Add((int) OutletStructureType.RatingTable, @"outletstructuretype_ratingtabletype");
                typeStringMap.Add((int) OutletStructureType.Culvert, @"outletstructuretype_culverttype");
                typeStringMap.Add((int)OutletStructureType.VortexValve, @"outletstructuretype_vortexvalvetype");

                // Counters start at 0 and are incremented before the label is built, so each type
                // is numbered from 1.
                IDictionary<int, int> typeCountMap = new Dictionary<int, int>();
                typeCountMap.Add((int)OutletStructureType.Orifice, 0);
                typeCountMap.Add((int)OutletStructureType.Riser, 0);
                typeCountMap.Add((int)OutletStructureType.Weir, 0);
                typeCountMap.Add((int)OutletStructureType.RatingTable, 0);
                typeCountMap.Add((int)OutletStructureType.Culvert, 0);
                typeCountMap.Add((int)OutletStructureType.VortexValve, 0);

                for (int i = 0; i < listCount; i++)
                {
                    guidlFld.SetValue(i, Guid.NewGuid().ToString());
                    downstreamOutletIDFld.SetValue(i, @"TW");
                    int fromLandaVioion = (int) landaVioionFld.GetValue(i);
                    // A stored value other than 0, 1 or 2 has no entry in the table and throws.
                    landaVioionFld.SetValue(i, _OldLandaVioionNewLandaVioion[fromLandaVioion]);
                    // The discharge coefficient takes the weir coefficient, read as a double
                    // through the unitized field.
                    dischargeCoeffFld.SetValue(i, weirCoeffFld.GetDoubleValue(i));

                    typeCountMap[(int)outStructType.GetValue(i)]++;
                    string typeLabel = TextManager.Current[typeStringMap[(int)outStructType.GetValue(i)], new string[] { }];
                    int count = typeCountMap[(int)outStructType.GetValue(i)];
                    // Example: the second weir row gets the weir label followed by " - 2".
                    typeLabel = GetSubStructureLabel(typeLabel, count);
                    outlstructureidFld.SetValue(i, typeLabel);
                }
                // The edited list is written back to the structure once all rows are done.
                _OutletListField.SetValue(id, oList);
            }
        }

        /// <summary>
        /// Joins the label and the index with a space, dash and space.
        /// </summary>
        private string GetSubStructureLabel(string parentStructureLabel, int countIndex)
        {
            string strTypeIDFormat = @"{0} - {1}";
            return string.Format(strTypeIDFormat, parentStructureLabel, countIndex);
        }
        #endregion
    }
}
