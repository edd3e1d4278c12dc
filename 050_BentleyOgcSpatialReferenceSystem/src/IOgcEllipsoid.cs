/*
 * Defines an ellipsoid as a described object with a semi-major axis, semi-minor axis, inverse
 * flattening, axis unit, domain-of-use string and shape flag, plus CompleteWith and IsEquivalentTo
 * ladders. Each value has its own setter returning a one-byte bool. Nothing in the contract ties
 * the three axis values together.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("52D9223E-8B82-4EC9-AEEF-04DDAA13B949")]
    public interface IOgcEllipsoid : IOgcDescribedObject
    {
        /// <summary>
        /// ELLIPSOID is 0, so an uninitialised shape reads as ELLIPSOID; SPHERE is 1.
        /// </summary>
        enum EllipsoidShape
        {
		    ELLIPSOID = 0 ,
		    SPHERE
        }

        double SemiMajorAxis
        {
            get;
            set;
        }

        double GetSemiMajorAxis();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetSemiMajorAxis(double pi_SemiMajorAxis);

		IOgcUnit AxisUnit
        {
            get;
            set;
		}

        IOgcUnit GetAxisUnit();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetAxisUnit(IOgcUnit pi_rpUnit);

        /// <summary>
        /// Geometrically, the semi-minor axis b follows from a and the inverse flattening 1/f as b
        /// = a(1 − 1/f). For example, a = 6378137 and 1/f = 298.257223563 give b ≈ 6356752.314.
        /// This contract does not say which setter prevails when the stored values disagree.
        /// </summary>
        double InverseFlattening
        {
            get;
            set;
        }

        double GetInverseFlattening();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetInverseFlattening(double pi_InverseFlattening);

        double SemiMinorAxis
        {
            get;
            set;
        }

        double GetSemiMinorAxis();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetSemiMinorAxis(double pi_SemiMinorAxis);

		string DomainOfUse
        {
			get;
			set;
		}

        string GetDomainOfUse();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDomainOfUse
        (
		    string domainOfUse			//  Reference to a domainOfUse
        );

        /// <summary>
        /// The shape has only this method pair and no property counterpart, unlike every other
        /// value in this interface.
        /// </summary>
        EllipsoidShape GetEllipsoidShape();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetEllipsoidShape(EllipsoidShape pi_Shape);

        /// <summary>
        /// The overloads drop, in turn, the ArrayList, the deep-complete flag and the
        /// copy-optionals flag.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool CompleteWith   (IOgcEllipsoid pi_rpEllipsoid,
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
                            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete,
                            ArrayList pio_pErrors);

        [return: MarshalAs (UnmanagedType.U1)]
        bool CompleteWith   (IOgcEllipsoid pi_rpEllipsoid,
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
                            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete);

        [return: MarshalAs (UnmanagedType.U1)]
        bool CompleteWith   (IOgcEllipsoid pi_rpEllipsoid,
                            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals);

        [return: MarshalAs (UnmanagedType.U1)]
        bool CompleteWith   (IOgcEllipsoid pi_rpEllipsoid);


        [return: MarshalAs (UnmanagedType.U1)]
        bool IsEquivalentTo (IOgcEllipsoid pi_rpEllipsoid, ArrayList pio_pErrors);

        [return: MarshalAs (UnmanagedType.U1)]
        bool IsEquivalentTo (IOgcEllipsoid pi_rpEllipsoid);
    }
}
