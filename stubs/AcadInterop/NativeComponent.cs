// Stand-in for the native side of the CAD host's COM component (the ATL object and its pick/select
// helper objects). The real structs are native C++ memory that holds its managed objects in GCHandle
// slots; this stand-in keeps the same shape: plain unmanaged structs whose managed members are
// GCHandle slots read and written through properties. Only the members 199's managed classes use.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace AcadInterop
{
    internal static class HandleSlot
    {
        internal static object Get(IntPtr slot)
        {
            return slot == IntPtr.Zero ? null : GCHandle.FromIntPtr(slot).Target;
        }

        /// <summary>Points the slot at value; a null value frees the slot.</summary>
        internal static void Set(ref IntPtr slot, object value)
        {
            if (slot != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(slot).Free();
                slot = IntPtr.Zero;
            }
            if (value != null)
                slot = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        }
    }

    /// <summary>
    /// The native COM component (the object the host creates). It holds the application manager, the
    /// feature managers and the pick/select objects the product handed to the feature manager.
    /// </summary>
    public struct CSyrofenComponent
    {
        private IntPtr m_applicationManager;
        private IntPtr m_featureManager;
        private IntPtr m_batchFeatureManager;
        private IntPtr m_singlePick;
        private IntPtr m_multiplePick;
        private IntPtr m_multipleSelect;

        public object ApplicationManager
        {
            get { return HandleSlot.Get(m_applicationManager); }
            set { HandleSlot.Set(ref m_applicationManager, value); }
        }

        public object FeatureManager
        {
            get { return HandleSlot.Get(m_featureManager); }
            set { HandleSlot.Set(ref m_featureManager, value); }
        }

        public object BatchFeatureManager
        {
            get { return HandleSlot.Get(m_batchFeatureManager); }
            set { HandleSlot.Set(ref m_batchFeatureManager, value); }
        }

        public ISinglePick singlePick
        {
            get { return (ISinglePick)HandleSlot.Get(m_singlePick); }
            set { HandleSlot.Set(ref m_singlePick, value); }
        }

        public IMultiplePick multiplePick
        {
            get { return (IMultiplePick)HandleSlot.Get(m_multiplePick); }
            set { HandleSlot.Set(ref m_multiplePick, value); }
        }

        public IMultipleSelect multipleSelect
        {
            get { return (IMultipleSelect)HandleSlot.Get(m_multipleSelect); }
            set { HandleSlot.Set(ref m_multipleSelect, value); }
        }
    }

    /// <summary>The native single-pick object's base (its connection point to the host): it keeps what was
    /// last fired to the host.</summary>
    public struct CSinglePickBase
    {
        public bool Ended;
        public bool Cancelled;
        public int Id;
        public int SelectionMode;
        public bool Cleared;

        public void OnSelectionEnded(int id, bool cancelled) { Ended = true; Id = id; Cancelled = cancelled; }
        public void OnSelectionEnded(bool cancelled) { Ended = true; Cancelled = cancelled; }
        public void OnSelectionModeChanged(int mode) { SelectionMode = mode; }
        public void OnSelectionCleared() { Cleared = true; }
        public void OnMouseMoveEnded() { Ended = true; }
    }

    /// <summary>The native multiple-pick object's base (its connection point to the host): it keeps what was
    /// last fired to the host.</summary>
    public struct CMultiPickBase
    {
        public bool Ended;
        public bool Cancelled;
        public int Id;
        public int SelectionMode;
        public bool Cleared;

        public void OnSelectionEnded(int id, bool cancelled) { Ended = true; Id = id; Cancelled = cancelled; }
        public void OnSelectionEnded(bool cancelled) { Ended = true; Cancelled = cancelled; }
        public void OnSelectionModeChanged(int mode) { SelectionMode = mode; }
        public void OnSelectionCleared() { Cleared = true; }
        public void OnMouseMoveEnded() { Ended = true; }
    }

    /// <summary>The native multiple-select object's base (its connection point to the host): it keeps what was
    /// last fired to the host.</summary>
    public struct CMultiSelectBase
    {
        public bool Ended;
        public bool Cancelled;
        public int Id;
        public int SelectionMode;
        public bool Cleared;

        public void OnSelectionEnded(int id, bool cancelled) { Ended = true; Id = id; Cancelled = cancelled; }
        public void OnSelectionEnded(bool cancelled) { Ended = true; Cancelled = cancelled; }
        public void OnSelectionModeChanged(int mode) { SelectionMode = mode; }
        public void OnSelectionCleared() { Cleared = true; }
        public void OnMouseMoveEnded() { Ended = true; }
    }

    /// <summary>The native extended multiple-select object's base (its connection point to the host): it keeps what was
    /// last fired to the host.</summary>
    public struct CMultiSelectExBase
    {
        public bool Ended;
        public bool Cancelled;
        public int Id;
        public int SelectionMode;
        public bool Cleared;

        public void OnSelectionEnded(int id, bool cancelled) { Ended = true; Id = id; Cancelled = cancelled; }
        public void OnSelectionEnded(bool cancelled) { Ended = true; Cancelled = cancelled; }
        public void OnSelectionModeChanged(int mode) { SelectionMode = mode; }
        public void OnSelectionCleared() { Cleared = true; }
        public void OnMouseMoveEnded() { Ended = true; }
    }

    /// <summary>The native mouse-move object's base (its connection point to the host): it keeps what was
    /// last fired to the host.</summary>
    public struct CMouseMoveBase
    {
        public bool Ended;
        public bool Cancelled;
        public int Id;
        public int SelectionMode;
        public bool Cleared;

        public void OnSelectionEnded(int id, bool cancelled) { Ended = true; Id = id; Cancelled = cancelled; }
        public void OnSelectionEnded(bool cancelled) { Ended = true; Cancelled = cancelled; }
        public void OnSelectionModeChanged(int mode) { SelectionMode = mode; }
        public void OnSelectionCleared() { Cleared = true; }
        public void OnMouseMoveEnded() { Ended = true; }
    }

    /// <summary>
    /// The host's native annotation manager interface: the host draws what it is given; this stand-in
    /// keeps the last call's element (type and id) so a host example can see what reached it.
    /// </summary>
    public struct ISyrofenFeatureAnnotationManager
    {
        public int LastElementTypeId;
        public int LastId;

        public void DrawPolygon(int elementTypeId, int id, GeometryPoint[][] rings, bool isActive)
        {
            LastElementTypeId = elementTypeId;
            LastId = id;
        }

        public void UpdateAnnotationOffset(int annotationDefinitionId, int elementTypeId, double offsetX, double offsetY)
        {
            LastElementTypeId = elementTypeId;
        }

        public void UpdateAnnotationScale(int annotationDefinitionId, int elementTypeId, double scaleFactor)
        {
            LastElementTypeId = elementTypeId;
        }
    }

    /// <summary>The host's native legend manager interface.</summary>
    public struct ISyrofenLegendManager { private IntPtr m_vtable; }

    /// <summary>
    /// The host's native batch feature manager interface: the host draws the buffered features of a
    /// batch; this stand-in counts the element types it was handed.
    /// </summary>
    public struct ISyrofenBatchFeatureManager
    {
        public int DrawnElementTypeCount;

        public void DrawFeatures(int transactionType, IDictionary featuresByElementType)
        {
            DrawnElementTypeCount += featuresByElementType.Count;
        }

        public void UpdateFeatureActiveTopologies(int elementTypeId, int count, int[] ids, bool[] isActives)
        {
        }

        public void UpdateFeatureConnections(int elementTypeId, int[] startIds, int[] stopElementTypeIds, int[] stopIds)
        {
        }

        public bool LayoutToolbarDisabled;

        public void DisableLayoutToolbar(bool disable)
        {
            LayoutToolbarDisabled = disable;
        }
    }
}
