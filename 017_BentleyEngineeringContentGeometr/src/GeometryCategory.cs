using System;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Defines an enumeration of geometry categores.
    /// </summary>
    public enum GeometryCategory
        {
        /// <summary>
        /// The order of the members fixes their integer values, so inserting a member shifts every
        /// value after it.
        /// </summary>
        NotGeometry,
        UnknownGeometry,
        PointGeometry,
        LinearGeometry,
        PolygonGeometry,
        }

    /// <summary>
    /// Callback for when an array member is added/removed.
    /// </summary>
    /// <param name="eventGenerator">Member that generated the event.</param>
    /// <param name="args">Event specific arguments.</param>
    public delegate void ArrayModified (object eventGenerator, EventArgs args);
    }
