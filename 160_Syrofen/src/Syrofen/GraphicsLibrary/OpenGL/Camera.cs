/*
 * Moves a camera by applying the inverse of each requested motion to the wrapped Transform:
 * translations and rotation angles are negated, and scale factors are replaced by their
 * reciprocals. Every call that changes the transform, including PopMatrix, then raises
 * ExtentsChanged, unless SuppressEvents is set. PushMatrix raises nothing, because it leaves the
 * current transform as it was. Listeners must therefore read new extents after the call returns.
 */
using System;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    internal partial class Camera : I3DCamera
    {
        #region Fields
        private unsafe CCamera* m_camera;
        private Transform m_transform;
        private double m_aspectRatio;
        private double m_nearZ;
        private double m_farZ;
        private double m_zLength;
        /// <summary>
        /// While true, changes are applied but no ExtentsChanged is raised for them.
        /// </summary>
        private bool m_suppressEvents;
        #endregion

        #region I3DCamera Members
        public virtual void Identity()
        {
            m_transform.Identity();
            OnExtentsChanged();
        }

        public void Translate(double x, double y, double z)
        {
            // Negation moves the scene opposite to the camera: Translate(5, 0, 0) applies (-5, 0,
            // 0).
            m_transform.Translate(-x, -y, -z);
            OnExtentsChanged();
        }

        public virtual void Translate(double x, double y)
        {
            m_transform.Translate(-x, -y);
            OnExtentsChanged();
        }

        public void Translate(float x, float y, float z)
        {
            m_transform.Translate(-x, -y, -z);
            OnExtentsChanged();
        }

        public void Translate(float x, float y)
        {
            m_transform.Translate(-x, -y);
            OnExtentsChanged();
        }

        public void RotateAboutXAxis(double angleInDeg)
        {
            // The angle is negated for the same reason, so RotateAboutXAxis(30) rotates the scene
            // by -30 degrees.
            m_transform.RotateAboutXAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void RotateAboutXAxis(float angleInDeg)
        {
            m_transform.RotateAboutXAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void RotateAboutYAxis(double angleInDeg)
        {
            m_transform.RotateAboutYAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void RotateAboutYAxis(float angleInDeg)
        {
            m_transform.RotateAboutYAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void RotateAboutZAxis(double angleInDeg)
        {
            m_transform.RotateAboutZAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void RotateAboutZAxis(float angleInDeg)
        {
            m_transform.RotateAboutZAxis(-angleInDeg);
            OnExtentsChanged();
        }

        public void Rotate(double angleInDeg, double xVec, double yVec, double zVec)
        {
            // Only the angle is negated; the axis vector is passed through unchanged.
            m_transform.Rotate(-angleInDeg, xVec, yVec, zVec);
            OnExtentsChanged();
        }

        public void Rotate(float angleInDeg, float xVec, float yVec, float zVec)
        {
            m_transform.Rotate(-angleInDeg, xVec, yVec, zVec);
            OnExtentsChanged();
        }

        public void Scale(double x, double y, double z)
        {
            // Reciprocals invert the zoom: Scale(2, 4, 0.5) applies (0.5, 0.25, 2). A zero factor
            // gives an infinite double reciprocal.
            m_transform.Scale(1 / x, 1 / y, 1 / z);
            OnExtentsChanged();
        }

        public virtual void Scale(double x, double y)
        {
            m_transform.Scale(1 / x, 1 / y);
            OnExtentsChanged();
        }

        public void Scale(float x, float y, float z)
        {
            // The reciprocal is taken in double and then narrowed to float, so Scale(4f, 2f, 1f)
            // applies (0.25f, 0.5f, 1f).
            m_transform.Scale((float)(1d / x), (float)(1d / y), (float)(1d / z));
            OnExtentsChanged();
        }

        public void Scale(float x, float y)
        {
            m_transform.Scale((float)(1d / x), (float)(1d / y));
            OnExtentsChanged();
        }

        public virtual void PushMatrix()
        {
            // No event is raised here, because saving the matrix leaves the view unchanged.
            m_transform.PushMatrix();
        }

        public virtual void PopMatrix()
        {
            // Restoring a saved matrix changes the view, so listeners are told.
            m_transform.PopMatrix();
            OnExtentsChanged();
        }

        public void GetScale(out double x, out double y, out double z)
        {
            // Reads from the wrapped transform, so it reports whatever that object tracks rather
            // than the arguments last passed to Scale.
            m_transform.GetScale(out x, out y, out z);
        }
        #endregion

        #region CameraBase Members
        public virtual bool SuppressEvents
        {
            get { return m_suppressEvents; }
            // Clearing the flag does not replay the events that were skipped while it was set.
            set { m_suppressEvents = value; }
        }

        protected virtual void OnExtentsChanged()
        {
            // A null delegate means no one has subscribed, so the event is invoked only when there
            // is a subscriber and events are not suppressed.
            if (!SuppressEvents && ExtentsChanged != null)
            {
                ExtentsChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Events
        public virtual event EventHandler ExtentsChanged;
        #endregion

        /// <summary>
        /// Only suppresses finalization; the m_camera pointer is not released.
        /// </summary>
        public void DestroyCamera()
        {
            GC.SuppressFinalize(this);
        }
    }
}
