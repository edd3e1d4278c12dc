/*
 * Exposes one control set as a boolean column over the rows of a ControlSetElementManager. A row
 * reads true when its control id is in that set's list in ControlSetToControlMap. Writing the
 * column adds the pair to, or removes it from, the set-to-controls and control-to-sets maps
 * together. The manager creates one instance per control set and owns the maps; this class only
 * edits them. The database changes only when ControlSetManagerUndoableAction commits the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class ControlSetAttributeModel : AttributeModelBase, ISelectableField, IEditField
    {
        public ControlSetAttributeModel(IAttributeDefinition aiad, ControlSetElementManager controlSetManager, int controlSetID, string astringField)
            : base(aiad, astringField)
        {
            ControlSetID = controlSetID;
            ControlSetManager = controlSetManager;
        }
        
        /// <summary>
        ///  Returns the value of the attribute for the specified element.
        /// </summary>
        public override object GetValue(int aiIndex)
        {
            // aiIndex is a position in the manager's element list, not a control id; that row's
            // ControlID is what gets looked up in the set's list.
            ControlSetElement controlSetElement = ControlSetManager.Elements()[aiIndex] as ControlSetElement;
            int selectedControlID = controlSetElement.ControlID;

            return ControlSetManager.ControlSetToControlMap[ControlSetID].Exists(ctrl => ctrl == selectedControlID);
        }


        public override IDictionary GetValues()
        {
            return base.GetValues();
        }

        /// <summary>
        ///  Sets the value of the attribute for the specified element.
        /// </summary>
        public override void SetValue(int aiIndex, object aoValue)
        {
            ControlSetElement controlSetElement = ControlSetManager.Elements()[aiIndex] as ControlSetElement;
            int selectedControlID = controlSetElement.ControlID;
            // Unboxing throws unless aoValue is a boxed bool.
            Boolean value = (Boolean)aoValue;

            if (value)
            {
                // The pair is added only when absent, so the same pair is not listed twice in
                // either map. The manager adds a list to ControlToControlSetMap for every control
                // it loads, and the second indexer relies on that.
                int index = ControlSetManager.ControlSetToControlMap[ControlSetID].FindIndex(ctrl => ctrl == selectedControlID);

                if (index <= -1)
                {
                    ControlSetManager.ControlSetToControlMap[ControlSetID].Add(selectedControlID);
                    ControlSetManager.ControlToControlSetMap[selectedControlID].Add(ControlSetID);
                }
            }
            else
            {
                int index = ControlSetManager.ControlSetToControlMap[ControlSetID].FindIndex(ctrl => ctrl == selectedControlID);

                if (index > -1)
                {
                    // RemoveAll also clears any duplicate entries that came from repeated rows at
                    // load.
                    ControlSetManager.ControlSetToControlMap[ControlSetID].RemoveAll(ctrl => ctrl == selectedControlID);
                    ControlSetManager.ControlToControlSetMap[selectedControlID].RemoveAll(ctrl => ctrl == ControlSetID);
                }
            }
        }


        public override void SetValues(SetValuesOperation operation, object value)
        {
            SetValues(operation, value, null);
        }

        public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            // This goes through the manager's SelectElementIDs, which also changes the manager's
            // selected ids. For example, an empty sort together with a filter that has no ids and
            // no contexts returns null, so every row from 0 to Count is set by the second loop.
            HmIDCollection indices = (HmIDCollection)ControlSetManager.SelectElementIDs(
                                        new SortContextCollection(), filterContextCollection);

            if (indices != null)
            {
                for (int element = 0; element < indices.Count; element++)
                {
                    SetValue(indices[element], value);
                }
            }
            else
            {
                for (int element = 0; element < Count; element++)
                {
                    SetValue(element, value);
                }
            }
        }

        protected override int Count
        {
            get { return ControlSetManager.Count; }
        }

        private ControlSetElementManager ControlSetManager
        {
            get;
            set;
        }

        private int ControlSetID
        {
            get;
            set;
        }
    }
}
