/*
 * Keeps the PondMaker undo manager together with one undo manager per pond id, each created on
 * first request, and reports which ponds still have undoable changes.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public class PondMakerUndoContainer
    {
        public PondMakerUndoContainer(UndoManager pondMakerUndoManager)
        {
            m_PondMakerUndoManager = pondMakerUndoManager;
        }

        private UndoManager m_PondMakerUndoManager;
        private Dictionary<int, UndoManager> m_DomainElementUndoManager = new Dictionary<int, UndoManager>();

        /// <summary>
        /// Every method that takes a pond id goes through here, so even a query such as
        /// HasPondChanges creates an empty manager for a pond not seen before.
        /// </summary>
        public UndoManager GetDomainUndoManagerForPond(int pondId)
        {
            if (!m_DomainElementUndoManager.ContainsKey(pondId))
            {
                m_DomainElementUndoManager.Add(pondId, new UndoManager(200));
            }
            return m_DomainElementUndoManager[pondId];
        }

        /// <summary>
        /// A pond is listed only if its manager can undo.
        /// </summary>
        public HmIDCollection GetPondsThatHaveChanges()
        {
            HmIDCollection undoPondCollection = new HmIDCollection();
            foreach (KeyValuePair<int, UndoManager> keyValuePair in m_DomainElementUndoManager)
            {
                UndoManager undoMan = keyValuePair.Value;
                if(undoMan.CanUndo())
                {
                    undoPondCollection.Add(keyValuePair.Key);
                }
            }
            return undoPondCollection;
        }

        public void UndoAllForPond(int pondId)
        {
            UndoManager undoManForPond = GetDomainUndoManagerForPond(pondId);
            // Undoing one action at a time reverses every recorded change for the pond, newest
            // first, before Reset is called.
            while (undoManForPond.CanUndo())
            {
                undoManForPond.Undo();
            }
            undoManForPond.Reset();
        }

        public void ResetUndoForPond(int pondId)
        {
            // Calls Reset without undoing first, unlike UndoAllForPond.
            GetDomainUndoManagerForPond(pondId).Reset();
        }

        public bool HasPondChanges(int pondId)
        {
            return GetDomainUndoManagerForPond(pondId).CanUndo();
        }

        public UndoManager PondMakerUndoManager
        {
            get
            {
                return m_PondMakerUndoManager;
            }
        }
    }
}
