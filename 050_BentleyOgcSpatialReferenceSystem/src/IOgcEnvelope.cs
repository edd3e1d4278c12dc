/*
 * Defines an extent held two ways: as LowerLeft and UpperRight coordinates and as MinimumX,
 * MinimumY, MaximumX and MaximumY values, each a property plus a Get/Set pair. It adds cloning, a
 * text dump and an Overlaps test against another envelope. It carries neither a Guid nor a
 * ComVisible attribute.
 */
using System;
using System.IO;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    public interface IOgcEnvelope : ICloneable
    {
		/// <summary>
		/// Nothing in the contract ties the corner coordinates to the four minimum and maximum
		/// values. Whether setting one updates the other depends on the implementing class.
		/// </summary>
		IOgcCoordinate UpperRight
		{
			get;
			set;
		}

		IOgcCoordinate GetUpperRight();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetUpperRight(IOgcCoordinate upperRight);

		IOgcCoordinate LowerLeft
		{
			get;
			set;
		}

		IOgcCoordinate GetLowerLeft();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetLowerLeft(IOgcCoordinate lowerLeft);

        double MinimumX
        {
            get;
            set;
        }

        double GetMinimumX();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetMinimumX(double minimumX);

        double MinimumY
        {
            get;
            set;
        }

        double GetMinimumY();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetMinimumY(double minimumY);

        double MaximumX
        {
            get;
            set;
        }

        double GetMaximumX();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetMaximumX(double maximumX);

        double MaximumY
        {
            get;
            set;
        }

        double GetMaximumY();

        [return : System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool SetMaximumY(double maximumY);

        /// <summary>
        /// This Clone has the same signature as ICloneable.Clone, so one public Clone method in an
        /// implementing class satisfies both.
        /// </summary>
        object Clone();

        /// <summary>
        /// Hidden from COM; shortForm is marshaled as a single byte.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        void PrintState(System.IO.TextWriter output, 
                                string offset, 
                                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool shortForm);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool Overlaps(IOgcEnvelope envelope);
    }
}
