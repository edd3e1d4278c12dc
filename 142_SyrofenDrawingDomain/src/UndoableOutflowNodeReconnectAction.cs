/*
 * Reconnects catchments from one outflow node to another across every hydrologic alternative, as
 * an undoable action. DoActionBasic walks each alternative. It changes only catchments whose
 * IsLocal value is true and whose outflow node equals the old ID, and records each change in a map
 * keyed by alternative. RedoActionBasic and UndoActionBasic replay that map with the new or old
 * ID, so they depend on DoActionBasic having run first; with an empty map they do nothing.
 * DoSucceeded reports the outflow node field as modified for the catchments.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Drawing.Domain
{
    public class UndoableOutflowNodeReconnectAction :
        UndoableDomainElementActionBase
    {
        private int m_oldOutflowNodeId;
        private int m_newOutflowNodeId;
        private HmIDCollection m_catchmentIDs;
        private IEditField m_outflowNodeFld;
        private IAlternativeField m_isLocalFld;
        /// <summary>
        /// Maps an alternative ID to the catchments actually changed in it. Only DoActionBasic
        /// fills it; redo and undo read it, so catchments that did not match are never touched
        /// again.
        /// </summary>
        private Dictionary<int, HmIDCollection> m_hydrologicAltToModifiedCatchmentsMap = new Dictionary<int, HmIDCollection>();

        /// <summary>
        /// Stores the IDs only; the two fields are looked up lazily on first use.
        /// </summary>
        public UndoableOutflowNodeReconnectAction(
             HmIDCollection catchmentIDs,
            int newOutflowNodeId,
            int oldOutflowNodeId,
            DomainElementEventChannel channel, 
            IDomainProject project)
            : base(channel, project)
        {
            m_oldOutflowNodeId = oldOutflowNodeId;
            m_newOutflowNodeId = newOutflowNodeId;
            m_catchmentIDs = catchmentIDs;
        }

        public override string Label
        {
            get
            {
                return TextManager.Current["hdd.UndoableDirectedNodeReverseActionReverseDirectedNode"];
            }
        }

        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Reconnecting Catchments' Outflow nodes");
            HmIDCollection ids = this.Project.DomainDataSet.AlternativeManager("Hydrologic").ElementIDs();
            // Both fields are pointed at the same alternative before reading, so each catchment is
            // checked against that alternative's IsLocal and outflow node values.
            foreach ( int id in ids )
            {
                ((IAlternativeField)this.OutFlowNodeField).ActiveAlternativeID = this.IsLocalField.ActiveAlternativeID = id;
                foreach ( int catchmentId in m_catchmentIDs )
                {
                    // The unboxing cast needs a bool value here; catchments that are not local in
                    // this alternative are skipped.
                    bool bIsLocal = (bool)this.IsLocalField.GetValue( catchmentId );

                    if ( bIsLocal )
                    {
                        object objItem = this.OutFlowNodeField.GetValue( catchmentId );
                        // The int test skips null or non-integer values, and only catchments still
                        // pointing at the old node change. Example: with old 5 and new 8,
                        // catchment 10 local with outflow 5 in alternatives 1 and 2 gives the map
                        // {1: [10], 2: [10]}.
                        if ( objItem is int && (int)objItem == m_oldOutflowNodeId )
                        {
                            this.OutFlowNodeField.SetValue( catchmentId, m_newOutflowNodeId );
                            if ( !m_hydrologicAltToModifiedCatchmentsMap.ContainsKey( id ) )
                            {
                                m_hydrologicAltToModifiedCatchmentsMap[id] = new HmIDCollection();
                            }

                            m_hydrologicAltToModifiedCatchmentsMap[id].Add( catchmentId );
                        }
                    }
                }
            }
        }
  
        protected override void DoSucceeded()
        {
            HmIDCollection fieldIds = new HmIDCollection( 1 );
            fieldIds.Add( this.OutFlowNodeField.Id );
            HmIDCollection assetsModified = new HmIDCollection( m_catchmentIDs );
            // Reports every catchment passed in, not only those recorded in the map, with the
            // outflow node field as the single modified field.
            this.DomainElementEventChannel.NotifyElementsModified( (int)DomainElementType.CatchmentElementManager, assetsModified, fieldIds, this.Project );

            base.DoSucceeded();
        }
        
        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Redo reconnecting Catchments' Outflow nodes");
            // Replays only the recorded pairs with the new ID, without rechecking IsLocal or the
            // current value. Only the outflow field's alternative is switched.
            foreach ( KeyValuePair<int, HmIDCollection> modifiedCatchmentsKVP in m_hydrologicAltToModifiedCatchmentsMap )
            {
                int id = modifiedCatchmentsKVP.Key;
                ((IAlternativeField)this.OutFlowNodeField).ActiveAlternativeID = id;

                HmIDCollection catchementIds = modifiedCatchmentsKVP.Value;
                foreach ( int catchmentId in catchementIds )
                {
                    this.OutFlowNodeField.SetValue( catchmentId, m_newOutflowNodeId );
                }
            }
        }

        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Undo reconnecting Catchments' Outflow nodes");
            // Restores the old ID for each recorded pair; with the example map, catchment 10 goes
            // back to 5 in alternatives 1 and 2.
            foreach ( KeyValuePair<int, HmIDCollection> modifiedCatchmentsKVP in m_hydrologicAltToModifiedCatchmentsMap )
            {
                int id = modifiedCatchmentsKVP.Key;
                ((IAlternativeField)this.OutFlowNodeField).ActiveAlternativeID = id;

                HmIDCollection catchementIds = modifiedCatchmentsKVP.Value;
                foreach ( int catchmentId in catchementIds )
                {
                    this.OutFlowNodeField.SetValue( catchmentId, m_oldOutflowNodeId );
                }
            }
        }

        /// <summary>
        /// Fetched once from the field manager and cached for the action's life. The same object is
        /// also cast to IAlternativeField, so it must implement both interfaces.
        /// </summary>
        private IEditField OutFlowNodeField
        {
            get
            {
                if ( m_outflowNodeFld == null )
                {
                    m_outflowNodeFld =
                        (IEditField) this.Project.DomainDataSet.FieldManager.AlternativeField( 
                            "Hydrologic_OutflowNode",
                            "Hydrologic",
                            "Catchment",
                            (int)DomainAction.View );
                }
                return m_outflowNodeFld;
            }
        }

        /// <summary>
        /// Cached the same way, and used only while DoActionBasic runs.
        /// </summary>
        private IAlternativeField IsLocalField
        {
            get
            {
                if (m_isLocalFld == null)
                {
                    m_isLocalFld =
                        (IAlternativeField) this.Project.DomainDataSet.FieldManager.AlternativeField(
                            "IsLocal",
                            "Hydrologic",
                            "Catchment",
                            (int)DomainAction.View);
                }
                return m_isLocalFld;
            }
        }
    }
}
