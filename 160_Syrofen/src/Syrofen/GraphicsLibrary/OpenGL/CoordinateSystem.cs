/*
 * Holds a pointer to a native coordinate helper; DestroyCoordinateSystem suppresses finalization
 * and leaves that pointer alone.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CoordinateHelper
    /// </summary>
    internal partial class CoordinateSystem : ICoordinateSystem
    {
        private unsafe CCoordinateHelper* m_coordinateHelper;

        public void DestroyCoordinateSystem()
        {
            GC.SuppressFinalize(this);
        }
    }
}
