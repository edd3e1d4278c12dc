using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using System;

namespace Syrofen.DgnPlatform
{
    /// <summary>
    /// Represents the common attributes of all items stored in DgnDb.
    /// This allows us to access the information without asking
    /// what kind of item we have in hand.
    /// </summary>
    public abstract class DgnDbBaseData
    {
        /// <summary>
        /// Unique key of item for the class it belongs to.
        /// </summary>
        protected UInt64 m_ecclassId;

        /// <summary>
        /// Unique key of item for all classes.
        /// </summary>
        protected UInt64 m_ecinstanceId;

        /// <summary>
        /// Entity containing this item.
        /// </summary>
        protected string m_entity;

        /// <summary>
        /// Handle of item stored in DgnDb.
        /// </summary>
        protected string m_handle;

        /// <summary>
        /// The name of the layer into which entity is placed.
        /// </summary>
        protected string m_layer;

        /// <summary>
        /// The color item that apply to entire topology.
        /// </summary>
        protected DrawingColor m_color;

        /// <summary>
        /// The transparency item that apply to entire topology.
        /// </summary>
        protected double m_transparency;

        /// <summary>
        /// Used
        ///  - Determine rasterization order. When value is larger, then it is rasterized later and materializes on top of other entities.
        ///  - Apply to parts of geometry at intersections (like breaks etc.)necessary for sewer networks.
        ///  - Ultimately it determines the way items will look like when topology is rasterized.
        /// </summary>
        protected int m_priority;

        /// <summary>
        /// The pointers are read as null-terminated UTF-16 strings and copied into managed strings,
        /// so the native buffers need to stay valid only during this call.
        /// </summary>
        internal unsafe DgnDbBaseData(UInt64 ecclassId, UInt64 ecinstanceId, char* entiy, char* handle, char* layer, Int32 color, Int32 priority, double transparency)
        {
                m_ecclassId = ecclassId;
                m_ecinstanceId = ecinstanceId;
                m_entity = new string(entiy);
                m_handle = new string(handle);
                m_layer = new string(layer);
                // The color is built before the transparency field is stored, and it carries
                // transparency as its fourth channel.
                m_color = SupportLibrary.GetDrawingColor((uint)color, transparency);
                m_transparency = transparency;
                m_priority = priority;
        }

        public virtual UInt64 ECClassId { get { return m_ecclassId; } }

        public virtual UInt64 ECInstanceId { get { return m_ecinstanceId; } }

        public virtual string Entity { get { return m_entity; } }

        public virtual string Handle { get { return m_handle; } }

        public virtual string Layer { get { return m_layer; } }

        public virtual DrawingColor Color { get { return m_color; } }

        public virtual int Priority { get { return m_priority; } }

        public virtual double Transparency { get { return m_transparency; } }
    }

    sealed class SupportLibrary
    {
        public static DrawingColor GetDrawingColor(uint rgb, double transparency)
        {
            // The low byte of rgb is taken as the first channel and the next two bytes as the
            // second and third. Transparency is scaled to 0–255 and masked, so 0.5 gives 127 and
            // 1.0 gives 255.
            DrawingColor color = new DrawingColor((byte)rgb, (byte)(rgb >> 8), (byte)(rgb >> 16), (byte)((uint)(transparency * 255) & 0xff));
            return color;
        }
    }

    /// <summary>
    /// The name-based lookup members are stubs: Contains is always false, IndexOf always returns 0,
    /// the name indexer returns null, and both setters and RemoveAt throw.
    /// </summary>
    public sealed class DgnDbDataParameterList : System.Collections.Generic.List<DgnDbDataParameter>, System.Data.IDataParameterCollection
    {

        #region IDataParameterCollection Members

        public bool Contains(string parameterName)
        {
            return false;
        }

        public int IndexOf(string parameterName)
        {
            return 0;
        }

        public void RemoveAt(string parameterName)
        {
            throw new NotImplementedException();
        }

        public object this[string index]
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion
    }
}
