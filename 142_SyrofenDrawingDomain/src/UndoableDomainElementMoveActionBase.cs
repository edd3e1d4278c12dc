/*
 * Shared undo and redo logic for moving a set of domain elements by one X/Y offset. Do and Redo
 * pass the stored offset to the abstract MoveElements, and Undo passes its negation, so a subclass
 * only has to shift its own kind of geometry. After a successful run, each distinct element id is
 * reported as modified in the geometry field through the event channel. The optional index arrays
 * are kept here for subclasses that move only part of each element.
 */
using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public abstract class UndoableDomainElementMoveActionBase : UndoableDomainElementActionBase
    {
        protected int m_elementTypeID;
        protected IDomainElementManager m_manager;
        /// <summary>
        /// Ids of the elements to move, in the same order as any index arrays. Repeated ids are
        /// collapsed before notification.
        /// </summary>
        protected HmIDCollection m_elementIds;
        protected GeometryPoint m_offset;
        /// <summary>
        /// Per-element first point index and point count for partial moves, where entry i belongs
        /// to m_elementIds[i]. Both are null when the plain or the action-index constructor is
        /// used.
        /// </summary>
        protected int[] m_startingIndices;
        protected int[] m_lengths;
        /// <summary>
        /// Per-element action index. It is only set by the constructor that takes actionIndices,
        /// and that constructor leaves both range arrays null.
        /// </summary>
        protected int[] m_actionIndices;

        public UndoableDomainElementMoveActionBase(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : this(elementTypeID, elementIds, manager, channel, project, offset, null, null)
        { }

        public UndoableDomainElementMoveActionBase(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] actionIndices)
            : this(elementTypeID, elementIds, manager, channel, project, offset, null, null)
        {
            m_actionIndices = actionIndices;
        }

        public UndoableDomainElementMoveActionBase(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] startingIndices, int[] lengths)
            : base(channel, project)
        {
            m_elementTypeID = elementTypeID;
            m_elementIds = elementIds;
            m_manager = manager;
            m_offset = offset;
            m_startingIndices = startingIndices;
            m_lengths = lengths;
            m_actionIndices = null;
        }

        public override string Label
        {
            get
            { return TextManager.Current["hdd.UndoableDomainElementMoveActionLabel", m_elementIds.Count.ToString(CultureInfo.InvariantCulture)]; }
        }

        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Moving " + m_elementIds.Count + " elements");
            MoveElements(m_offset);
        }

        protected override void DoActionComplete()
        {
            base.DoActionComplete();
        }

        protected override void DoActionStart()
        {
            base.DoActionStart();
        }

        protected override void DoSucceeded()
        {
            // Element ids are copied into a new collection without repeats so that each element is
            // reported once; for example, ids {5, 7, 5} become {5, 7}.
            HmIDCollection hashUpdatedFields = GetFieldIdList();
            HmIDCollection newIDColl = new HmIDCollection();
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                if (!newIDColl.Contains(m_elementIds[i]))
                    newIDColl.Add(m_elementIds[i]);
            }
            DomainElementEventChannel.NotifyElementsModified(m_elementTypeID, newIDColl, hashUpdatedFields, Project);
            base.DoSucceeded();
        }

        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redo move " + m_elementIds.Count + " elements");
            MoveElements(m_offset);
        }

        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undo move " + m_elementIds.Count + " elements");
            // Undo moves by the negated offset, so an offset of (3, -2) is undone by moving (-3,
            // 2).
            GeometryPoint reverseOffset = new GeometryPoint(0 - m_offset.X, 0 - m_offset.Y);
            MoveElements(reverseOffset);
        }

        protected abstract void MoveElements(GeometryPoint offset);

        protected virtual HmIDCollection GetFieldIdList()
        {
            HmIDCollection hashUpdatedFields = new HmIDCollection(1);
            hashUpdatedFields.Add(GeometryFieldId());
            return hashUpdatedFields;
        }

        int GeometryFieldId()
        {
            // The geometry field is looked up from the manager on each call, and its id is the
            // only field reported as updated by default.
            return m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry").Id;
        }
    }
}
