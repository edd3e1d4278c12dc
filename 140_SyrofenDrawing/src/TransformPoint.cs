using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Delegate to point transformation function. Returns transformed 
    /// <see cref="GeometryPoint"/>.
    /// </summary>
    public delegate GeometryPoint TransformPoint(GeometryPoint point);
}
