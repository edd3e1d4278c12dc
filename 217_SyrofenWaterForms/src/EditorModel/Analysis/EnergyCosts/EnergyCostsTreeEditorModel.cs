/*
 * Presents energy cost results for one selected scenario as a read-only tree. The tree has a
 * scenario root, then pump usage, optional storage and peak demands; pump usage holds time details
 * and an optional turbines group, and time details holds pump and variable speed pump battery
 * groups. RefreshTreeWithSelectedScenario stores the scenario id and label, which the scenario
 * node, the result checks and the alternative-based active flag lookups read, and it reports a
 * full tree change. Child lists are built on demand from domain element managers, filtered by the
 * energy cost include flag and the active topology flag. GetEnergyCostsNodeModelPath rebuilds a
 * node's ancestors from new node models, and the node classes at the end compare by type and
 * label.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Collections;


using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Steema;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;



using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Support;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
    /// <summary>
    /// Every editing hook refuses or does nothing, so the tree only displays data. Children can
    /// appear only once both the source engine and the energy cost engine hold results for the
    /// selected scenario.
    /// </summary>
    public class EnergyCostsTreeEditorModel : TreeEditorModelBase
    {
        /// <summary>
        /// Alternative type passed both to FieldManager.AlternativeField and to
        /// IScenario.AlternativeID, so the active flags are read from the alternative of this type
        /// that the selected scenario uses.
        /// </summary>
        private const int ActiveTopologyAlternativeType = 3;

        /// <summary>
        /// Supplies the engine name checked for results and says which element types are supported,
        /// which decides whether storage and turbine nodes can appear.
        /// </summary>
        private EnergyCostFormMetaData _EnergyCostsMetaData;
        
        /// <summary>
        /// Source of all element managers, fields, labels and scenarios queried below.
        /// </summary>
        private IDomainDataSet m_domainDataSet = null;

        /// <summary>
        /// Zero means no scenario is selected; both result checks then return false, so no node
        /// reports children. It changes only through RefreshTreeWithSelectedScenario.
        /// </summary>
        private int m_scenarioId = 0;
        private string m_scenarioLabel = string.Empty;
        

        /// <summary>
        /// Only stores the collaborators; nothing is queried until nodes are requested, and the
        /// scenario stays unselected (id 0) until RefreshTreeWithSelectedScenario runs.
        /// </summary>
        public EnergyCostsTreeEditorModel(IMessageHandler amessageHandler, IDomainDataSet domainDataSet, EnergyCostFormMetaData metaData) : base(amessageHandler)
        {
            _EnergyCostsMetaData = metaData;
            m_domainDataSet = domainDataSet;
        }

        #region ITreeEditorModel Members
        /// <summary>
        /// Drop, edit, label edit, creation and removal are all refused here, matching
        /// SupportsDragDrop and the empty Basic overrides further down.
        /// </summary>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Nothing can be edited, so there are no changes to write and zero is returned.
        /// </summary>
        public override int Commit()
        {
            return 0;
        }

        /// <summary>
        /// Adding is never allowed; a command with empty text is returned rather than null.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            return new CommandItem(string.Empty);
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Dispatches on the parent's node type. Storage, PeakDemands, Pump, Vspb and Turbine fall
        /// to the default and get an empty array, so they are leaves even when GetHasChildren
        /// reports true for them.
        /// </summary>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            switch((EnergyCostsTreeNodeType) aparentNodeModel.Type)
            {
                case EnergyCostsTreeNodeType.Scenario:
                    return GetScenarioChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.PumpUsage:
                    return GetPumpUsageChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.PumpStation:
                    return GetPumpStationChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.PumpsGroup:
                    return GetPumpsGroupChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.TurbinesGroup:
                    return GetTurbinesGroupChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.VspbsGroup:
                    return GetVSBPGroupsChildren(aparentNodeModel);
                case EnergyCostsTreeNodeType.TimeDetails:
                    return GetTimeDetailsChildren(aparentNodeModel);
                default:
                    return new ITreeNodeModel[0];
            }
        }

        /// <summary>
        /// Pump usage comes first and peak demands last. Storage sits between them only when the
        /// metadata supports the tank element type. A capacity of 3 covers the largest case.
        /// </summary>
        private ITreeNodeModel[] GetScenarioChildren(ITreeNodeModel parentModel)
        {
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>(3);
            resultList.Add(NewEnergyCostsPumpUsageTreeNodeModel());
            if (_EnergyCostsMetaData.isSupported(DomainElementType.IdahoTankElementManager))
            {
                resultList.Add(NewEnergyCostsStorageTreeNodeModel());
            }            
            resultList.Add(NewEnergyCostsPeakDemandsTreeNodeModel());            
            return resultList.ToArray();
        }

        /// <summary>
        /// Time details always appear. The turbines group is added only when turbines are supported
        /// and at least one turbine is marked for inclusion.
        /// </summary>
        private ITreeNodeModel[] GetPumpUsageChildren(ITreeNodeModel parentModel)
        {
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>(2);
            resultList.Add(NewEnergyCostsTimeDetailsTreeNodeModel());
            if (HasTurbines())
            {
                resultList.Add(NewEnergyCostsTurbinesGroupTreeNodeModel());
            }
            return resultList.ToArray();
        }
        /// <summary>
        /// Checks support first, so the turbine manager is not queried for a type the metadata does
        /// not support. Included turbines are counted whether or not they are active, so the group
        /// can appear with no children when every included turbine is inactive.
        /// </summary>
        private bool HasTurbines()
        {
            if (!_EnergyCostsMetaData.isSupported(DomainElementType.TurbineElementManager))
            {
                return false;
            }
            HmIDCollection turbineIds = GetIncludedDomainElementIDsOfType(DomainElementType.TurbineElementManager);
            return (turbineIds.Count > 0);
        }

        /// <summary>
        /// Lists the pumps whose station field points at this station, keeping those that are
        /// active in the scenario's alternative and included in energy costs.
        /// </summary>
        private ITreeNodeModel[] GetPumpStationChildren(ITreeNodeModel parentModel)
        {
            // The cast holds because only NewEnergyCostsPumpStationTreeNodeModel creates nodes of
            // the PumpStation type here, and dispatch is by that type.
            EnergyCostsPumpStationTreeNodeModel model = (EnergyCostsPumpStationTreeNodeModel)parentModel;
            ModelingElementCollection pumpElements = GetPumpsUnderPumpStation(model.DomainElementId);
            // Active flags for all standard pumps are read once, as a dictionary keyed by element
            // id, for the alternative the selected scenario uses.
            IField activeField = m_domainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", ActiveTopologyAlternativeType, (int)DomainElementType.StandardPumpElementManager, ActiveAlternativeID);
            IHmIDToObjectDictionary activeFlags = (IHmIDToObjectDictionary)activeField.GetValues();


            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>(pumpElements.Count);
            foreach (IModelingElement pump in pumpElements)
            {
                // Both the active flag and the include flag must be true; the include flag is read
                // per pump through EnergyCostField.
                if (((bool)activeFlags[pump.Id]) && ((bool)EnergyCostField.GetValue(pump.Id)))
                {
                    resultList.Add(NewEnergyCostsPumpTreeNodeModel(pump.Label, pump.Id));
                }
            }
            return resultList.ToArray();

        }

        /// <summary>
        /// Stations come first, then pumps not nested under a station. Example with three active,
        /// included pumps: A points at active station S, B at a deleted element, C at inactive
        /// station T. The group shows S (with A beneath it), then B and C, and T is omitted.
        /// </summary>
        private ITreeNodeModel[] GetPumpsGroupChildren(ITreeNodeModel parentModel)
        {
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>();

            ModelingElementCollection pumpStations = IdahoPumpStationElementManager.Elements();

            // Stations are filtered only by their active flag, not by the energy cost include
            // flag. An active station can therefore be shown with no pumps beneath it.
            IField activeField = m_domainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", ActiveTopologyAlternativeType, (int)DomainElementType.IdahoPumpStation, ActiveAlternativeID);
            IHmIDToObjectDictionary activeFlags = (IHmIDToObjectDictionary)activeField.GetValues();

            for (int i = 0; i < pumpStations.Count; ++i)
            {
                if ((bool)activeFlags[pumpStations[i].Id])
                {
                    resultList.Add(NewEnergyCostsPumpStationTreeNodeModel(pumpStations[i].Label, pumpStations[i].Id));
                }
            }

            // Uses the same active-existing-station rule as AddPumpStationNodeIfPresent, so the
            // path rebuilt for a pump matches where the pump is listed.
            ModelingElementCollection pumpsNotUnderPumpStation = GetActivePumpsNotUnderPumpStation();
            if(pumpsNotUnderPumpStation.Count > 0)
            {
                foreach(IModelingElement pump in pumpsNotUnderPumpStation)
                {
                    resultList.Add(NewEnergyCostsPumpTreeNodeModel(pump.Label, pump.Id));
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Turbines must be both active and included. Labels are looked up by id through the data
        /// set search interface.
        /// </summary>
        private ITreeNodeModel[] GetTurbinesGroupChildren(ITreeNodeModel model)
        {
            HmIDCollection turbineIds = GetActiveAndIncludedDomainElementIDsOfType(DomainElementType.TurbineElementManager);
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>(turbineIds.Count);
            foreach(int turbineId in turbineIds)
            {
                resultList.Add(NewEnergyCostsTurbineTreeNodeModel(GetLabelForDomainElement(turbineId), turbineId));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Same selection as for turbines, applied to the variable speed pump battery element type.
        /// </summary>
        private ITreeNodeModel[] GetVSBPGroupsChildren(ITreeNodeModel parentModel)
        {
            HmIDCollection vsbpIds = GetActiveAndIncludedDomainElementIDsOfType(DomainElementType.VariableSpeedPumpBatteryElementManager);
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>(vsbpIds.Count);
            foreach(int vsbpId in vsbpIds)
            {
                resultList.Add(NewEnergyCostsVspbTreeNodeModel(GetLabelForDomainElement(vsbpId), vsbpId));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Each group node appears when at least one element of its type is marked for inclusion,
        /// regardless of active state. With neither type included, time details has no children.
        /// </summary>
        private ITreeNodeModel[] GetTimeDetailsChildren(ITreeNodeModel parentModel)
        {
            List<ITreeNodeModel> resultList = new List<ITreeNodeModel>();
            if(GetIncludedDomainElementIDsOfType(DomainElementType.StandardPumpElementManager).Count > 0)
            {
                resultList.Add(NewEnergyCostsPumpGroupTreeNodeModel());
            }
            if (GetIncludedDomainElementIDsOfType(DomainElementType.VariableSpeedPumpBatteryElementManager).Count > 0)
            {
                resultList.Add(NewEnergyCostsVspbGroupTreeNodeModel());
            }

            return resultList.ToArray();
        }
        
        private string GetLabelForDomainElement(int id)
        {
            return ((IDomainDataSetSearch)m_domainDataSet).GetLabelForDomainElementID(id);
        }

        /// <summary>
        /// Selects ids where both the active topology field and the include flag equal true, with
        /// an empty sort, so the order is whatever the manager returns. Here the active field is
        /// resolved through the manager by field and alternative name, not through the scenario's
        /// alternative id.
        /// </summary>
        private HmIDCollection GetActiveAndIncludedDomainElementIDsOfType(DomainElementType domType)
        {
            IDomainElementManager manager = GetDomainElementManager(domType);
            IField energyCostMarkerField = manager.DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost");
            IField activeField = manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(activeField, ComparisonOperator.EqualTo, true);
            filterContexts.Add(energyCostMarkerField, ComparisonOperator.EqualTo, true);
            return manager.SelectElementIDs(new SortContextCollection(), filterContexts) as HmIDCollection;
        }

        /// <summary>
        /// Filters on the include flag alone, so active state is ignored.
        /// </summary>
        private HmIDCollection GetIncludedDomainElementIDsOfType(DomainElementType domType)
        {
            return GetFilteredDomainElementIDSOfType(domType, "EnergyCost_InlcudeInEnergyCalculation", "EnergyCost", true);
        }

        /// <summary>
        /// Single-field equality filter: one filter context compares the named field of the named
        /// alternative to filterValue.
        /// </summary>
        private HmIDCollection GetFilteredDomainElementIDSOfType(DomainElementType domType, string fieldName, string alternativeName, object filterValue)
        {
            IDomainElementManager manager = GetDomainElementManager( domType);
            IField nameField = manager.DomainElementField(fieldName, alternativeName);

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(nameField, ComparisonOperator.EqualTo, filterValue);
            return manager.SelectElementIDs(new SortContextCollection(), filterContexts) as HmIDCollection;
        }

        private IDomainElementManager GetDomainElementManager(DomainElementType domType)
        {
            return m_domainDataSet.DomainElementManager((int)domType);
        }
         
        /// <summary>
        /// Delegates to GetEnergyCostsNodeModelPath, which returns the node together with its
        /// ancestors, root first.
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            return GetEnergyCostsNodeModelPath(anodeModel);
        }

        /// <summary>
        /// Exactly one root, the scenario node, built from the current ScenarioId and
        /// ScenarioLabel. Before any selection it carries id 0 and an empty label.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            System.Collections.ArrayList resultList = new System.Collections.ArrayList();
            resultList.Add(NewEnergyCostsScenarioTreeNodeModel());
            return((ITreeNodeModel[]) resultList.ToArray(typeof(ITreeNodeModel)));
        }
        /// <summary>
        /// The node itself is not examined. Every node, leaf types included, reports children
        /// exactly when the selected scenario has results from both the source engine and the
        /// energy cost engine.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            bool canhavechildren = false;

            if (EpaEngineHasResults && EnergyCostEngineHasResults)
            {
                canhavechildren = true;
            }

            return canhavechildren;
        }
        /// <summary>
        /// A null node maps to image 0; otherwise the node's own ImageIndex, which its constructor
        /// set, is returned.
        /// </summary>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            if(anodeModel == null)
            {
                return 0;
            }
            return((EnergyCostsTreeNodeModel) anodeModel).ImageIndex;
        }

        /// <summary>
        /// Every node starts expanded, and SetExpanded ignores changes, so no expansion state is
        /// kept.
        /// </summary>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            return true;   
        }

        /// <summary>
        /// Assumes the node is an EnergyCostsTreeNodeModel, as every node built here is.
        /// </summary>
        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            return((EnergyCostsTreeNodeModel) anodeModel).Label;
        }

        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
        }

        /// <summary>
        /// Stores the id and label before building the root, because
        /// NewEnergyCostsScenarioTreeNodeModel reads ScenarioId and ScenarioLabel. The change is
        /// reported for the whole tree, and later result and active-flag checks use the new id.
        /// </summary>
        public void RefreshTreeWithSelectedScenario(int selectedScenarioId, string selectedScenarioLabel)
        {
            m_scenarioId = selectedScenarioId;
            m_scenarioLabel = selectedScenarioLabel;
            OnTreeNodeChanged(GetRootTreeNodeModels(), TreeNodeChangedType.All);
        }
        #endregion
                      
        #region TreeEditorModelBase Members

        public override bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsDragDrop
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A fixed identifier string rather than text from TextManager.
        /// </summary>
        public override string Label
        {
            get
            {
                return "EnergyCostsTreeEditorModel";
            }
        }
        
        /// <summary>
        /// Always clean, because nothing can be edited; Commit likewise returns 0.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Label passed with the last selected scenario; empty until
        /// RefreshTreeWithSelectedScenario runs.
        /// </summary>
        public string ScenarioLabel
        {
            get
            {
                return m_scenarioLabel;
            }
        }

        public int ScenarioId
        {
            get
            {
                return m_scenarioId;
            }
        }
        
        #region ITreeEditorModel methods (protected members)

        /// <summary>
        /// Creation is refused, so no node is ever returned.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            return null;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
        }

        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath(anodeModel);
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return false;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Accepts any non-null, non-empty label and leaves aerror untouched. Labels are not
        /// editable here, since AllowLabelEdit returns false.
        /// </summary>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            if(alabel != null && alabel.Length > 0)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region EnergyCostsTreeEditorModel properties and methods

        /// <summary>
        /// Casts the untyped Type value back to the enum without a range check.
        /// </summary>
        protected EnergyCostsTreeNodeType GetTreeNodeModelType(ITreeNodeModel anodemodel)
        {
            return((EnergyCostsTreeNodeType) anodemodel.Type);
        }

        #endregion

        #region Tree Node Model Cration

        //
        // Create a new EnergyCostsScenarioTreeNodeModel
        //
        // RETURN EnergyCostsScenarioTreeNodeModel: 
        //
        private ITreeNodeModel NewEnergyCostsScenarioTreeNodeModel()
        {
            return (new EnergyCostsScenarioTreeNodeModel(ScenarioId, ScenarioLabel));
        }

        //
        // Create a new EnergyCostsPumpUsageTreeNodeModel
        //
        // RETURN EnergyCostsPumpUsageTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsPumpUsageTreeNodeModel()
        {
            // Group labels come from TextManager.Current by key. Ancestors rebuilt for a path
            // therefore get the same text as the nodes built as children, which the label-based
            // CompareTo relies on.
            return (new EnergyCostsPumpUsageTreeNodeModel(TextManager.Current["pumpUsage"]));
        }

        //
        // Create a new EnergyCostsTimeDetailsTreeNodeModel
        //
        // RETURN EnergyCostsTimeDetailsTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsTimeDetailsTreeNodeModel()
        {
            return (new EnergyCostsTimeDetailsTreeNodeModel(TextManager.Current["timeDetails"]));
        }

        //
        // Create a new EnergyCostsPumpGroupTreeNodeModel
        //
        // RETURN EnergyCostsPumpGroupTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsPumpGroupTreeNodeModel()
        {
            return (new EnergyCostsPumpsGroupTreeNodeModel(TextManager.Current["pumps"]));
        }

        //
        // Create a new EnergyCostsVspbGroupTreeNodeModel
        //
        // RETURN EnergyCostsVspbGroupTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsVspbGroupTreeNodeModel()
        {
            return (new EnergyCostsVspbsGroupTreeNodeModel(TextManager.Current["VariableSpeedPumpBatteries"]));
        }

        //
        // Create a new EnergyCostsTurbinesGroupTreeNodeModel
        //
        // RETURN EnergyCostsTurbinesGroupTreeNodeModel: 
        //
        private ITreeNodeModel NewEnergyCostsTurbinesGroupTreeNodeModel()
        {
            return (new EnergyCostsTurbinesGroupTreeNodeModel(TextManager.Current["turbineTimeDetails"]));
        }

        //
        // Create a new EnergyCostsStorageTreeNodeModel
        //
        // RETURN EnergyCostsStorageTreeNodeModel: 
        //
        private ITreeNodeModel NewEnergyCostsStorageTreeNodeModel()
        {
            return (new EnergyCostsStorageTreeNodeModel(TextManager.Current["storage"]));
        }

        //
        // Create a new EnergyCostsPeakDemandsTreeNodeModel
        //
        // RETURN EnergyCostsPeakDemandsTreeNodeModel: 
        //
        private ITreeNodeModel NewEnergyCostsPeakDemandsTreeNodeModel()
        {
            return (new EnergyCostsPeakDemandsTreeNodeModel(TextManager.Current["peakDemands"]));
        }

        //
        // Create a new EnergyCostsPumpTreeNodeModel
        //
        // RETURN EnergyCostsPumpTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsPumpTreeNodeModel(string elementLabel, int elementId)
        {
            // Element nodes carry the element label and domain element id.
            // GetEnergyCostsNodeModelPath reads DomainElementId back from pump nodes to find their
            // station.
            return new EnergyCostsPumpTreeNodeModel(elementLabel, elementId);
        }

        //
        // Create a new EnergyCostsVspbTreeNodeModel
        //
        // RETURN EnergyCostsVspbTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsVspbTreeNodeModel(string elementLabel, int elementId)
        {
            return new EnergyCostsVspbTreeNodeModel(elementLabel, elementId);
        }

        //
        // Create a new EnergyCostsTurbineTreeNodeModel
        //
        // RETURN EnergyCostsTurbineTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsTurbineTreeNodeModel(string elementLabel, int elementId)
        {
            return new EnergyCostsTurbineTreeNodeModel(elementLabel, elementId);
        }

        
        //
        // Create a new EnergyCostsPumpStationTreeNodeModel
        //
        // RETURN EnergyCostsPumpStationTreeNodeModel
        //
        private ITreeNodeModel NewEnergyCostsPumpStationTreeNodeModel(string elementLabel, int elementId)
        {
            return new EnergyCostsPumpStationTreeNodeModel(elementLabel, elementId);
        }

                #endregion

        #region check for existing stations
        /// <summary>
        /// Inserting at index 0 builds the list leaf-first, so the result is root-first. Example
        /// for a pump under active station S: [Scenario, PumpUsage, TimeDetails, PumpsGroup, S,
        /// pump]; for a pump with no active existing station, the S entry is absent. Every ancestor
        /// is a new instance, equal to the displayed one only by type and label, or by scenario id
        /// for the root.
        /// </summary>
        private ITreeNodeModel[] GetEnergyCostsNodeModelPath(ITreeNodeModel anodeModel)
        {
            System.Collections.ArrayList resultList = new System.Collections.ArrayList();
            
            switch(anodeModel.Type)
            {
                case (int) EnergyCostsTreeNodeType.PeakDemands:
                    // Direct children of the scenario have only the scenario root above them.
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.Storage:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.PumpUsage:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.TimeDetails:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.PumpsGroup:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsTimeDetailsTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.VspbsGroup:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsTimeDetailsTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.TurbinesGroup:
                    // The turbines group hangs directly under pump usage, not under time details,
                    // mirroring GetPumpUsageChildren.
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int)  EnergyCostsTreeNodeType.Pump:
                    resultList.Insert(0, anodeModel);
                    // Runs right after the pump is inserted, so the station lands between the pump
                    // and the pumps group.
                    AddPumpStationNodeIfPresent(ref resultList, ((EnergyCostsPumpTreeNodeModel)anodeModel).DomainElementId);
                    resultList.Insert(0, NewEnergyCostsPumpGroupTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsTimeDetailsTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int)EnergyCostsTreeNodeType.Vspb:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsVspbGroupTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsTimeDetailsTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int) EnergyCostsTreeNodeType.PumpStation:
                    resultList.Insert(0, anodeModel);
                    // Stations only ever appear under the pumps group, so their ancestors are
                    // fixed.
                    resultList.Insert(0, NewEnergyCostsPumpGroupTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsTimeDetailsTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                case (int)  EnergyCostsTreeNodeType.Turbine:
                    resultList.Insert(0, anodeModel);
                    resultList.Insert(0, NewEnergyCostsTurbinesGroupTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsPumpUsageTreeNodeModel());
                    resultList.Insert(0, NewEnergyCostsScenarioTreeNodeModel());
                    break;
                // Other types, including the scenario root itself, yield a one-element path.
                default:
                    resultList.Insert(0, anodeModel);
                    break;
            }
            return((ITreeNodeModel[]) resultList.ToArray(typeof(ITreeNodeModel)));
        }

        /// <summary>
        /// Scans every standard pump and keeps those whose Physical_PumpStation value equals the
        /// given station id. Pumps with no station value are skipped, and no active or include
        /// check is made here; GetPumpStationChildren applies those.
        /// </summary>
        private ModelingElementCollection GetPumpsUnderPumpStation(int pumpStationId)
        {
            ModelingElementCollection resultCollection = new ModelingElementCollection();

            IDomainElementManager pumpManager = m_domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            // The ids come from the StandardPumpElementManager property, which resolves the same
            // element type as pumpManager.
            HmIDCollection pumpIds = StandardPumpElementManager.ElementIDs();
            IField pumpStationField = pumpManager.DomainElementField("Physical_PumpStation", "Physical");

            foreach (int pumpId in pumpIds)
            {
                // get the associated pump station for this element
                object o_psId = pumpStationField.GetValue(pumpId);
                if (o_psId != null)
                {
                    // Unboxing expects the stored value to be an int whenever it is present.
                    int psId = (int)o_psId;
                    if (psId == pumpStationId)
                    {
                        resultCollection.Add(pumpManager.Element(pumpId));
                    }
                }                       
            }            
            return resultCollection;
        }

        /// <summary>
        /// Keeps pumps that are included, active, and not attached to an active station that still
        /// exists in the data set.
        /// </summary>
        private ModelingElementCollection GetActivePumpsNotUnderPumpStation()
        {
            ModelingElementCollection resultCollection = new ModelingElementCollection();

            ModelingElementCollection pumps = StandardPumpElementManager.Elements();
            // loop through all tje pumps and check for included in the calcs
            for (int i = 0; i < pumps.Count; ++i)
            {
                if ((bool)EnergyCostField.GetValue(pumps[i].Id))
                {
                    int pumpID = pumps[i].Id;
                    // ignore the pump if it is tagged as inactive or the pump's referenced station exists and is tagged as active 
                    if (((bool)IsPumpActiveFlags[pumpID]) && (!HasActivePumpStationWhichExists(pumpID)))
                    {
                        resultCollection.Add(pumps[i]);
                    }
                }
            }
            return resultCollection;
        }

        /// <summary>
        /// Returns the station id only when the pump names a station, that station exists in the
        /// data set, and it is active in the scenario's alternative; otherwise it returns null.
        /// Existence is checked first, so the flag dictionary is indexed only with ids of existing
        /// elements.
        /// </summary>
        private int? GetActivePumpStationWhichExists(int pumpID)
        {
            // get the associated pump station for this element
            IField pumpStationField = StandardPumpElementManager.DomainElementField("Physical_PumpStation", "Physical");
            // The nullable cast yields null when the field holds no value.
            int? pumpStationID = (int?)pumpStationField.GetValue(pumpID);

            if ((pumpStationID.HasValue) && (m_domainDataSet.Exists(pumpStationID.Value)))
            {
                if ((bool)IsPumpStationActiveFlags[pumpStationID.Value])
                {
                    return pumpStationID.Value;
                }
            }
            return null;
        }
        

        private bool HasActivePumpStationWhichExists(int pumpID)
        {
            return GetActivePumpStationWhichExists(pumpID).HasValue;
        }

        /// <summary>
        /// Shares GetActivePumpStationWhichExists with the listing code, so a pump's path includes
        /// a station exactly when the pumps group nests the pump under that station.
        /// </summary>
        private void AddPumpStationNodeIfPresent(ref System.Collections.ArrayList nodes, int domainElementID)
        {
            int? stationID = GetActivePumpStationWhichExists(domainElementID);
            if(stationID.HasValue)
            {
                nodes.Insert(0, NewEnergyCostsPumpStationTreeNodeModel(GetPumpStationLabel(stationID.Value), stationID.Value));
            }
        }

        private string GetPumpStationLabel(int pumpStationID)
        {
            return ((IDomainDataSetSearch)m_domainDataSet).GetLabelForDomainElementID(pumpStationID);
        }

        /// <summary>
        /// Checks the result manager named by the metadata's SourceCalculationEngine for the
        /// selected scenario. With id 0 it returns false without touching the scenario manager.
        /// </summary>
        private bool EpaEngineHasResults
        {
            get
            {

                if (m_scenarioId != 0)
                {
                    IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(m_scenarioId);
                    string epaEngineName = _EnergyCostsMetaData.SourceCalculationEngine;
                    return (((ScenarioBase)scenario).ResultManager(epaEngineName).HasResults);
                }
                else
                {
                    return false;
                }
            }
                
        }

        /// <summary>
        /// Same check, against the result manager named EnergyCostEngine.
        /// </summary>
        private bool EnergyCostEngineHasResults
        {
            get
            {
                if (m_scenarioId != 0)
                {
                    IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(m_scenarioId);
                    return (((ScenarioBase)scenario).ResultManager("EnergyCostEngine").HasResults);
                }
                else
                {
                    return false;
                }
            }
                
        }
        /// <summary>
        /// The include flag for standard pumps, resolved again on each access and indexed by pump
        /// id in the pump listings.
        /// </summary>
        private IField EnergyCostField
        {
            get
            {
                return m_domainDataSet.FieldManager.DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost", "StandardPump");
            }
        }

        // convenience method to get the alternative ID
        private int ActiveAlternativeID
        {
            // Reads the scenario for m_scenarioId, so it expects a scenario to have been selected,
            // then asks it for its alternative of ActiveTopologyAlternativeType.
            get
            {
                IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(m_scenarioId);
                return scenario.AlternativeID(ActiveTopologyAlternativeType);
            }
        }
        private IField IsPumpStationActiveField
        {
            get
            {
                return m_domainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", ActiveTopologyAlternativeType, (int)DomainElementType.IdahoPumpStation, ActiveAlternativeID);
            }
        }
        
        /// <summary>
        /// Each access resolves the field again and reads all station flags anew, so inside a loop
        /// they are re-read on every use.
        /// </summary>
        private IHmIDToObjectDictionary IsPumpStationActiveFlags
        {
            get
            {
                return (IHmIDToObjectDictionary)IsPumpStationActiveField.GetValues();
            }
        }

        private IField IsPumpActiveField
        {
            get
            {
                return m_domainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", ActiveTopologyAlternativeType, (int)DomainElementType.StandardPumpElementManager, ActiveAlternativeID);
            }
        }
        
        /// <summary>
        /// Re-read on each access; GetActivePumpsNotUnderPumpStation reads it once per included
        /// pump.
        /// </summary>
        private IHmIDToObjectDictionary IsPumpActiveFlags
        {
            get
            {
                return (IHmIDToObjectDictionary)IsPumpActiveField.GetValues();
            }
        }

        private IModelingElementManager IdahoPumpStationElementManager
        {
            get
            {
                return m_domainDataSet.DomainElementManager((int)DomainElementType.IdahoPumpStation);
            }
        }
           
        private IDomainElementManager StandardPumpElementManager
        {
            get
            {
                return m_domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            }
        }

        #endregion
    }

    #region EnergyCostsTreeNodeModel classes

    /// <summary>
    /// Base node: holds the label and three image indexes that subclasses set in their
    /// constructors. The enum node type is passed to the base and read back through Type.
    /// </summary>
    public class EnergyCostsTreeNodeModel : TreeNodeModelBase
    {
        /// <summary>
        /// Index returned by GetIndexOfImage; subclasses set it in their constructors, and
        /// ImageIndex can change it later.
        /// </summary>
        protected int imageIndex = 0;
        protected int collapsedImageIndex = 0;
        protected int expandedImageIndex = 0;
        
        private string m_stringLabel = string.Empty;
        
        public EnergyCostsTreeNodeModel(EnergyCostsTreeNodeType atype, string alabel) : base((int)atype, (int)atype)
        {
            m_stringLabel = alabel;
        }

        #region ICompareObject Members

        /// <summary>
        /// Acts as an equality test, not an ordering: it returns 0 when the other object has the
        /// same runtime class, node type and label, and -1 otherwise, including for null. It never
        /// returns a positive value.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if(aobject == null || this.GetType() != aobject.GetType())
            {
                return -1;
            }
            EnergyCostsTreeNodeModel anEnergyCostsTreeNodeModel = (EnergyCostsTreeNodeModel) aobject;
            
            if(anEnergyCostsTreeNodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType && anEnergyCostsTreeNodeModel.Label == Label)
            {
                return 0;
            }
            return -1;
        }

        #endregion
        #region EnergyCostsTreeNodeModel Members

        public EnergyCostsTreeNodeType EnergyCostsTreeNodeType
        {
            get
            {
                return((EnergyCostsTreeNodeType) Type);
            }
        }

        /// <summary>
        /// Settable, and CompareTo reads it, so changing a label changes which nodes compare equal.
        /// </summary>
        public string Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
                m_stringLabel = value;
            }
        }

        public int ImageIndex
        {
            get{return imageIndex;}
            set { imageIndex = value; }
        }

        /// <summary>
        /// Read-only; only subclass constructors set the expanded and collapsed indexes.
        /// </summary>
        public int ExpandedImageIndex
        {
            get { return expandedImageIndex; }
        }
        public int CollapsedImageIndex
        {
            get { return collapsedImageIndex; }
        }

        #endregion
    }

    /// <summary>
    /// Root node, identified by scenario id rather than by label.
    /// </summary>
    public class EnergyCostsScenarioTreeNodeModel : EnergyCostsTreeNodeModel
    {
        private int scenarioId;

        //
        // Create a new EnergyCostsScenarioTreeNodeModel
        //
        public EnergyCostsScenarioTreeNodeModel(int scenarioId, string alabel) : base(EnergyCostsTreeNodeType.Scenario, alabel)
        {
            // Image 0 normally and when collapsed, 1 when expanded.
            imageIndex = 0;
            collapsedImageIndex = 0;
            expandedImageIndex = 1;
            this.scenarioId = scenarioId;
        }

        #region ICompareObject Members

        /// <summary>
        /// Compares scenario ids instead of labels, so a renamed scenario still matches its node.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if(aobject == null || this.GetType() != aobject.GetType())
            {
                return -1;
            }
            EnergyCostsScenarioTreeNodeModel anEnergyCostsScenarioTreeNodeModel = (EnergyCostsScenarioTreeNodeModel) aobject;
            
            if(anEnergyCostsScenarioTreeNodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType && anEnergyCostsScenarioTreeNodeModel.scenarioId == ScenarioId)
            {
                return 0;
            }
            return -1;
        }
        #endregion

        #region EnergyCostsScenarioTreeNodeModel Members

        public int ScenarioId
        {
            get
            {
                return scenarioId;
            }
        }
        #endregion
    }
    #region EnergyCostsPumpUsageTreeNodeModel:EnergyCostsTreeNodeModel
    /// <summary>
    /// Image 2 normally and when collapsed, 3 when expanded; time details nodes use the same pair.
    /// </summary>
    public class EnergyCostsPumpUsageTreeNodeModel : EnergyCostsTreeNodeModel
    {
        public EnergyCostsPumpUsageTreeNodeModel(string alabel) : base(EnergyCostsTreeNodeType.PumpUsage, alabel)
        {
            imageIndex = 2;            
            expandedImageIndex = 3;
            collapsedImageIndex = 2;
        }

        /// <summary>
        /// Same type-and-label equality as the base class, with -1 for null or a different class.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if(aobject == null || this.GetType() != aobject.GetType())
            {
                return -1;
            }
            EnergyCostsPumpUsageTreeNodeModel anEnergyCostsPumpUsageTreeNodeModel = (EnergyCostsPumpUsageTreeNodeModel) aobject;
            
            if(anEnergyCostsPumpUsageTreeNodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType && anEnergyCostsPumpUsageTreeNodeModel.Label == Label)
            {
                return 0;
            }
            return -1;
        }
    }
    #endregion
    #region EnergyCostsTimeDetailsTreeNodeModel:EnergyCostsTreeNodeModel
    
    public class EnergyCostsTimeDetailsTreeNodeModel : EnergyCostsTreeNodeModel
    {
        public EnergyCostsTimeDetailsTreeNodeModel(string alabel) : base(EnergyCostsTreeNodeType.TimeDetails, alabel)
        {
            imageIndex = 2;            
            expandedImageIndex = 3;
            collapsedImageIndex = 2;
        }

        /// <summary>
        /// Type-and-label equality as in the base class; any other class, including other energy
        /// cost nodes, gives -1.
        /// </summary>
        public override int CompareTo(object aobject)
        {
            if(aobject == null || this.GetType() != aobject.GetType())
            {
                return -1;
            }
            EnergyCostsTimeDetailsTreeNodeModel anEnergyCostsTimeDetailsTreeNodeModel = (EnergyCostsTimeDetailsTreeNodeModel) aobject;
            
            if(anEnergyCostsTimeDetailsTreeNodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType && anEnergyCostsTimeDetailsTreeNodeModel.Label == Label)
            {
                return 0;
            }
            return -1;
        }
    }
    #endregion
    #endregion
}
