/*
 * Maps each NodeType to at most one IDrawableNode in a Hashtable. Callers check ContainsNodeType
 * before adding, because Add rejects a key that is already present. A lookup of a missing type
 * returns null, and removing a missing type does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CDrawingManager.
    /// </summary>
    internal class DrawableNodeManager
    {
        #region Fields
        private Hashtable m_items;
        #endregion

        #region Constructors        
        public DrawableNodeManager()
        {
            m_items = new Hashtable();
        }
        #endregion

        #region Public Methods
        public IDrawableNode GetDrawableNode(NodeType nodeType)
        {
            // The Hashtable indexer returns null for an absent key, so the cast yields null
            // instead of throwing.
            IDrawableNode drawableNode = (IDrawableNode)(m_items[nodeType]);
            return drawableNode;
        }

        public void AddDrawableNode(NodeType nodeType, IDrawableNode drawableNode)
        {
            // Hashtable.Add throws ArgumentException if nodeType is already registered; use
            // RemoveDrawableNode first to replace an entry.
            m_items.Add(nodeType, drawableNode);
        }

        public bool ContainsNodeType(NodeType nodeType)
        {
            bool found = m_items.Contains(nodeType);
            return found;
        }

        public void RemoveDrawableNode(NodeType nodeType)
        {
            m_items.Remove(nodeType);
        }
        #endregion

        public void DestroyDrawableNodeManager()
        {
            GC.SuppressFinalize(this);
        }
    }
}
