/*
 * Presents an ImageNode as a drawable node of type Image. It keeps the native managers it draws
 * with, and its 2D Draw overloads forward to the 3D ones with z set to zero. Each overload keeps
 * its own precision: the double overload goes to double, the float one to float.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CDrawingManager.
    /// </summary>
    internal partial class DrawableImageNode : IDrawableNode
    {
        #region Fields
        private NodeType m_nodeType;
        private ImageNode m_imageNode;
        private unsafe CDisplayListManager* m_displayListManager;
        private unsafe CColorStateManager* m_colorStateManager;
        private unsafe CTransform* m_transform;
        #endregion

        #region IDrawableNode Members
        public virtual DrawableNodeType DrawableNodeType
        {
            get { return DrawableNodeType.Image; }
        }

        /// <summary>
        /// This is the type stored at construction, which can differ from the fixed
        /// DrawableNodeType.Image.
        /// </summary>
        public virtual NodeType NodeType { get { return m_nodeType; } }

        public virtual void Draw(double x, double y)
        {
            // Setting z to 0d keeps the call on the double overload; 0f in the float version does
            // the same for float.
            Draw(x, y, 0d);
        }

        public virtual void Draw(float x, float y)
        {
            Draw(x, y, 0f);
        }
        #endregion

        public void DestroyDrawableImageNode()
        {
            GC.SuppressFinalize(this);
        }
    }
}
