/*
 * Wraps a native transform and tracks the accumulated scale on its own Stack of ScaleState
 * objects, whose top is the current scale. Each ScaleState multiplies new factors into its stored
 * ones. Clone copies a state so that pushed entries do not share values. GetScale reads the top
 * without popping it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CTransform.
    /// </summary>
    internal partial class Transform : IAdvancedTransform
    {
        #region Fields
        private unsafe CTransform* m_transform;
        /// <summary>
        /// A non-generic Stack of ScaleState objects, so every read must cast; Peek on an empty
        /// stack throws InvalidOperationException.
        /// </summary>
        private Stack m_scaleStack;

        /// <summary>
        /// Контейнер для состояния масштабирования.
        /// </summary>
        /// <remarks>
        /// Не используется ScaleState[] вместо ArrayList, чтобы сохранить реализацию 
        /// "только с начальной инициализацией".
        /// </remarks>
        private partial class ScaleState : ICloneable
        {
            private double m_x;
            private double m_y;
            private double m_z;

            #region Constructors
            /// <summary>
            /// Private, so outside code makes copies through Clone.
            /// </summary>
            private ScaleState(double x, double y, double z)
            {
                m_x = x;
                m_y = y;
                m_z = z;
            }

            /// <summary>
            /// A factor of 1 on each axis means no scaling, so products start from here.
            /// </summary>
            public ScaleState()
            {
                m_x = 1;
                m_y = 1;
                m_z = 1;
            }
            #endregion

            #region ICloneable Members
            /// <summary>
            /// Returns an independent copy, so scaling a pushed state leaves the saved one
            /// unchanged.
            /// </summary>
            public virtual object Clone()
            {
                return new ScaleState(m_x, m_y, m_z);
            }
            #endregion

            #region Public Properties
            public double X { get { return m_x; } }
            public double Y { get { return m_y; } }
            public double Z { get { return m_z; } }
            #endregion

            /// <summary>
            /// For example, starting from (1,1,1), PushScale(2,2,1) and then PushScale(3,1,1) leave
            /// (6,2,1).
            /// </summary>
            public void PushScale(double x, double y, double z)
            {
                //n'th push always reflects the product of the first thru n'th scale operation.
                m_x = m_x * x;
                m_y = m_y * y;
                m_z = m_z * z;
            }
        }
        #endregion

        #region I3DTransform Members, Scale
        public virtual void GetScale(out double x, out double y, out double z)
        {
            // Peek leaves the entry on the stack, so repeated reads return the same state.
            ScaleState curSS = (ScaleState)m_scaleStack.Peek();
            curSS.GetState(out x, out y, out z);
        }
        #endregion

        public void DestroyTransform()
        {
            GC.SuppressFinalize(this);
        }
    }
}
