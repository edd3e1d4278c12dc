/*
 * Wraps the feature manager's multiple-selection object for callers that use plain ints and ID
 * collections. InitializeEvents must run first: it records the active-topology flag, caches the
 * selection object and subscribes to its mode-changed, ended and cleared events, which
 * UnInitializeEvents removes. The mode getters and setters map the two enums to 0 and 1. The
 * lookup methods pick out the ID collection for one element type. EndSelection finishes a
 * selection and then passes the resulting turn-off and turn-on sets to the domain manager to
 * update which features are active.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using AcadInterop;
using Syrofen.Support.Support;
using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Application;
using Syrofen.Mapping;
using System.Windows.Forms;
using Syrofen.Melrevik.AutoCAD;

namespace Syrofen.ComInterfaces
{
    partial class MultiSelectExHandler : IDisposable
    {
        /// <summary>
        /// Public flags that start false; once set, EndSelection and CancelSelection skip their
        /// call to the selection object.
        /// </summary>
        public bool doneSent;
        public bool cancelSent;
        protected bool m_bIsActiveTopologySelection;
        protected IMultipleSelectEx pMultiSelectEx = null;
        protected IDomainManager pDomainManager = null;

        protected unsafe static CSyrofenComponent* pixdaNixComponent;
        protected unsafe static CMultiSelectExBase* psRefClass;

        public MultiSelectExHandler()
        {
            this.doneSent = false;
            this.cancelSent = false;
        }


        public unsafe void InitializeEvents()
        {
            // Recorded once here; UpdateActiveTopology uses this copy, not the feature manager's
            // current value.
            this.m_bIsActiveTopologySelection = Module1.GetFeatureManager(pixdaNixComponent).m_bIsActiveTopologySelection;
            this.pMultiSelectEx = Module1.GetFeatureManager(pixdaNixComponent).multipleSelectEx;
            this.pMultiSelectEx.SelectionModeChanged +=
                new MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
            this.pMultiSelectEx.SelectionEnded += 
                new MultiSelectExSelectionEndedEventHandler(this.HandleSelectionEnded);
            this.pMultiSelectEx.SelectionCleared +=
                new EventHandler(this.HandleSelectionCleared);
        }

        public void UnInitializeEvents()
        {
            if (this.pMultiSelectEx != null)
            {
                this.pMultiSelectEx.SelectionModeChanged -=
                    new MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
                this.pMultiSelectEx.SelectionEnded -= 
                    new MultiSelectExSelectionEndedEventHandler(this.HandleSelectionEnded);
                this.pMultiSelectEx.SelectionCleared -=
                    new EventHandler(this.HandleSelectionCleared);
            }        
        }

        public int getInteractionMode()
        {
            // SingleProjectOnly gives 0 and every other mode gives 1, matching putInteractionMode,
            // so a value that is read can be written back.
            return (int)((this.pMultiSelectEx.InteractionMode != InteractionMode.SingleProjectOnly) ? 1 : 0);
        }

        public void putInteractionMode(int mode)
        {
            // Only 0 selects SingleProjectOnly; any other value, such as 1 or -3, selects
            // CrossProject.
            if (mode == 0)
            {
                this.pMultiSelectEx.InteractionMode = InteractionMode.SingleProjectOnly;
                return;
            }
            this.pMultiSelectEx.InteractionMode = InteractionMode.CrossProject;
        }

        public int getSelectionMode()
        {
            // AnyElementType gives 0 and every other mode gives 1.
            return (int)((this.pMultiSelectEx.SelectionMode != MultiPickSelectionMode.AnyElementType) ? 1 : 0);
        }

        public void putSelectionMode(int mode)
        {
            // 0 selects AnyElementType; any other value selects SameElementType.
            if (mode == 0)
            {
                this.pMultiSelectEx.SelectionMode = MultiPickSelectionMode.AnyElementType;
                return;
            }
            this.pMultiSelectEx.SelectionMode = MultiPickSelectionMode.SameElementType;
        }

        public void ClearSelection()
        {
            this.pMultiSelectEx.ClearSelection();
        }

        public void EndSelection()
        {
            // Once doneSent is set, the call to end the selection is skipped, but the
            // active-topology update below still runs.
            if (!this.doneSent)
            {
                this.pMultiSelectEx.EndSelection();
            }
            try
            {
                // A NotSupportedException from the update is swallowed so that ending a selection
                // does not fail on it; other exceptions still propagate.
                this.UpdateActiveTopology();
            }
            catch (NotSupportedException)
            {
            }
        }

        public void CancelSelection()
        {
            if (!this.cancelSent)
            {
                this.pMultiSelectEx.CancelSelection();                
            }
        }

        public void AddElement(int elementTypeId, int id)
        {
            this.pMultiSelectEx.AddElement(elementTypeId, id);
        }

        public void RemoveElement(int elementTypeId, int id)
        {
            this.pMultiSelectEx.RemoveElement(elementTypeId, id);
        }

        public void AddElements(int elementTypeId, HmIDCollection ids)
        {
            this.pMultiSelectEx.AddElements(elementTypeId, ids);
        }

        public void RemoveElements(int elementTypeId, HmIDCollection ids)
        {
            this.pMultiSelectEx.RemoveElements(elementTypeId, ids);
        }

        /// <summary>
        /// Returns the ID collection of the first item whose type matches, or null when there is no
        /// selection or no match. With items of types 3 and 7, asking for 7 returns the second
        /// item's IDs, and asking for 5 returns null.
        /// </summary>
        public HmIDCollection CurrentSelectionEx(int elementTypeId)
        {
            SelectionSetItemCollection selectionSet = this.pMultiSelectEx.CurrentSelection();
            if (selectionSet != null)
            {
                int loopUpper;
                for (int i = 0; i < (loopUpper = selectionSet.Count); i++)
                {
                    SelectionSetItem item = selectionSet[i];
                    if (elementTypeId == item.ElementTypeId)
                    {
                        return item.Ids;
                    }
                }
            }
            return null;
        }

        public HmIDCollection CurrentElementsToTurnOff(int elementTypeId)
        {
            // Uses the same first-match-or-null lookup as CurrentSelectionEx, applied to the
            // elements to turn off.
            SelectionSetItemCollection selectionSet = this.pMultiSelectEx.CurrentElementsToTurnOff();
            int num;
            SelectionSetItem set;
            for (int i = 0; i < (num = selectionSet.Count); i++)
            {
                set = selectionSet[i];
                if (elementTypeId == set.ElementTypeId)
                {
                    return set.Ids;
                }
            }
            return null;
        }

        public HmIDCollection CurrentElementsToTurnOn(int elementTypeId)
        {
            // Uses the same first-match-or-null lookup, applied to the elements to turn on.
            SelectionSetItemCollection selectionSet = this.pMultiSelectEx.CurrentElementsToTurnOn();
            int num2;
            SelectionSetItem set2;
            for (int i = 0; i < (num2 = selectionSet.Count); i++)
            {
                set2 = selectionSet[i];
                if (elementTypeId == set2.ElementTypeId)
                {
                    return set2.Ids;
                }
            }
            return null;
        }

        public unsafe void UpdateActiveTopology()
        {
            // Does nothing before InitializeEvents, because the flag defaults to false and the
            // object is null. When it does run, it sends the whole turn-off and turn-on
            // collections, not one type's IDs, to the domain manager together with that manager's
            // current project.
            if (this.m_bIsActiveTopologySelection && this.pMultiSelectEx != null)
            {
                IDomainManager domainManager = Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.LayoutController.DomainManager;
                domainManager.UpdateFeaturesIsActive(
                    this.pMultiSelectEx.CurrentElementsToTurnOff(),
                    this.pMultiSelectEx.CurrentElementsToTurnOn(), 
                    domainManager.CurrentProject);
            }
        }

        /// <summary>
        /// Static pointer shared by all instances; it must be set before InitializeEvents or
        /// UpdateActiveTopology looks up a manager.
        /// </summary>
        public unsafe static void SetValueByComponent(CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }

        public unsafe static void SetReferenceByComponent(CMultiSelectExBase* value)
        {
            psRefClass = value;
        }

        protected void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        public void FinalizeSelectionHandler()
        {
            GC.SuppressFinalize(this);
        }

    };
}
