/*
 * Defines contour points, and a sealed ContourString that wraps a native contour-string record and
 * exposes its points and height. Points and records go through the shared MXString base, while
 * Height opens the native string, reads or writes it, then closes it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Bentley.Civil.MX.ModelFile
{
    public class ContourStringPoint : StringPoint
    {
        public ContourStringPoint(double x, double y, double z, DiscoType disco)
            : base(x,y,z,disco)
        {
        }

        /// <summary>
        /// Uses a z of 0 for 2D input.
        /// </summary>
        public ContourStringPoint(double x, double y, DiscoType disco)
            : base(x,y,0,disco)
        {
        }

        public ContourStringPoint(double x, double y)
            : base(x,y,0)
        {
        }

        public ContourStringPoint()
            : base()
        {
        }
    }

    /// <summary>
    /// Can only be created from an existing native record, through deserialization, or through
    /// CreateNew.
    /// </summary>
    [Serializable()]
    public sealed class ContourString : MXString
    {
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe public ContourString(MXContourString* stringTableRecord) :
            base((StringTableRecord*)stringTableRecord)
        {
        }

        /// <summary>
        /// If Deserialize throws, Dispose(true) runs before the exception moves on, so a half-built
        /// object gives up what it holds.
        /// </summary>
        private ContourString( SerializationInfo info, StreamingContext context)
        {
            bool deserialized = false;
            try
            {
                Deserialize(info, context);
                deserialized = true;
            }
            finally
            {
                if (!deserialized)
                    Dispose(true);
            }
        }

        public void SetPoint(int index, ContourStringPoint value)
        {
            base.SetPoint(index, value);
        }

        public ContourStringPoint GetPoint(int index)
        {
            // The as cast returns null when the stored point is not a ContourStringPoint, instead
            // of throwing.
            return base.GetPoint(index) as ContourStringPoint;
        }

        #region Indexer
        public ContourStringPoint this[Int32 index]
        {
            get
            {
                return base.GetPoint(index) as ContourStringPoint;
            }
        }
        #endregion

        #region Property
        unsafe public Double Height
        {
            get
            {
                MXContourString* rec;
                Double height = 0;
                // The string is opened for reading so the native record can be reached, then
                // closed again before returning.
                this.OpenString(ModelObject.OpenStatus.OpenForRead);
                rec = mdlMXStringTableRecord_getMXContourString((MXRunTimeObject*)this._StringTableRecord());
                // If the record cannot be read as a contour string, the getter returns 0 and the
                // setter does nothing; the string is closed in both cases.
                if (rec != null)
                {
                    height = MXContourString_getHeight(rec);
                }
                this.CloseString();
                return height;
            }
            set
            {
                this.OpenString(ModelObject.OpenStatus.OpenForWrite);
                MXContourString* rec = mdlMXStringTableRecord_getMXContourString((MXRunTimeObject*)this._StringTableRecord());
                if (rec != null)
                {
                    MXContourString_setHeight(rec, value);
                }
                this.CloseString();
            }
        }

        #endregion
        #region creates
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        unsafe override internal StringTableRecord* CreateNew()
        {

            unsafe
            {
                MXContourString* cStr;
                // Allocates raw native memory of 124 bytes and runs the native constructor in
                // place. The finally deletes the block if that constructor throws, and a failed
                // allocation returns null.
                cStr = (MXContourString*) MXContourString.operatornew(124); 
                bool constructed = false;
                try
                {
                    if (cStr != null)
                        cStr = mdlMXContourString_constructor(cStr);
                    constructed = true;
                    return (StringTableRecord*)cStr;
                }
                finally
                { 
                    if (!constructed && cStr != null)
                        delete (cStr);
                }
            }
        }

        /// <summary>
        /// Because the array is typed for contour points, storing any other StringPoint in it
        /// through a StringPoint[] reference throws ArrayTypeMismatchException.
        /// </summary>
        override internal StringPoint[] getArray(Int32 numPoints)
        {
            return new ContourStringPoint[numPoints];
        }   
        #endregion
    }
}
