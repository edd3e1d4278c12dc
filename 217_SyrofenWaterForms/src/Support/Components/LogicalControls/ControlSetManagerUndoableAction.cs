/*
 * Writes control set membership from a ControlSetElementManager into the domain data set as an
 * undoable action. Do and Redo write the manager's current set-to-controls map as it stands when
 * they run. Undo writes the Old map captured when the manager loaded. Each write first deletes
 * every membership row, then adds one row per set and control pair.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class ControlSetManagerUndoableAction : UndoableActionBase
    {
        /// <summary>
        /// Constructs a new undoable action.
        /// </summary>
        public ControlSetManagerUndoableAction(IDomainDataSet domainDataSet, ControlSetElementManager controlSetManager)
        {
            DomainDataSet = domainDataSet;
            ControlSetManager = controlSetManager;
        }

        // This string identifies the undoable action and shows in the Undo and Redo dropdown menus.
        public override string Label
        {
            get { return TextManager.Current["ManageControlSets"]; }
        }
        
        protected override void DoActionBasic()
        {
            Commit(ControlSetManager.ControlSetToControlMap);
        }

        protected override void RedoActionBasic()
        {
            Commit(ControlSetManager.ControlSetToControlMap);
        }

        protected override void UndoActionBasic()
        {
            Commit(ControlSetManager.OldControlSetToControlMap);
        }
        
        /// <summary>
        /// A set whose list is empty gets no rows, and a pair listed twice is written twice.
        /// </summary>
        private void Commit(IDictionary<int, List<int>> controlSetToControlMap)
        {
            // Delete old map
            ISupportElementManager controlSetManager = DomainDataSet.SupportElementManager(WaterSupportDomainType.LogicalControlCollection);
            
            ICrossElementFieldListManager logicalControlCollectionManager =
                        controlSetManager.CrossElementFieldListManager("LogicalControlCollection",
                              new SortContextCollection(), new FilterContextCollection());

            IField controlSetElementIDField = logicalControlCollectionManager.Field(LogicalControlCollectionDatastoreField.ElementID.ToString());
            IEditField controlElementIDField = logicalControlCollectionManager.Field(LogicalControlCollectionDatastoreField.LogicalControlCollection_IdahoLogicalControlID.ToString()) as IEditField;

            // The loop ends only once row 0 reads DBNull.Value, so it relies on each Delete(0)
            // moving the next row up to position 0.
            while (controlSetElementIDField.GetValue(0) != DBNull.Value)
            {
                logicalControlCollectionManager.Delete(0);
            }

            // Set new map
            foreach (KeyValuePair<int, List<int>> kvp in controlSetToControlMap)
            {
                int controlSetID = kvp.Key;
                List<int> controlIDs = kvp.Value;
                // ActiveElementID is set before Add so that each new row belongs to this control
                // set; the control id is then written at the returned row index.
                logicalControlCollectionManager.ActiveElementID = controlSetID;
                for (int i = 0; i < controlIDs.Count; i++)
                {
                    int controlIndex = logicalControlCollectionManager.Add();
                    controlElementIDField.SetValue(controlIndex, controlIDs[i]);
                }
            }
        }

        private ControlSetElementManager ControlSetManager
        {
            get;
            set;
        }


        /// <summary>
        /// This property is used to store the pointer to the domain data set that will be modified by this undoable action.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get;
            set;
        }
    }
}
