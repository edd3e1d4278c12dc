/*
 * Holds one error record about OGC components: an error kind, a severity, the type code and ID of
 * the container and of the component involved, and up to three optional text details. Constructors
 * set these fields and getters read them back; only the severity can be changed afterwards.
 * Component type codes are plain ints built from a family base value in ComponentTypeBaseValue
 * plus an offset, as OgcErrorBaseTypeNameProvider does for base components. Providers that turn
 * such codes into names are collected in one static list through RegisterTypeNameProvider. The
 * file also converts degree-minute-second and degree-minute angles, packed into a single decimal
 * number, into decimal degrees.
 */
namespace Bentley.Ogc {
using System;
using System.Collections;

/// <summary>    
/// error definitions - this class contains error info about OGC objects<para />
/// </summary>
public class OgcError
{
    //	types of error messages
    public enum ErrorType
    {
        /// <summary>
        /// Error kinds with explicit codes 0 to 12; every constructor that takes no ErrorType
        /// argument sets OTHER_ERROR.
        /// </summary>
        UnknownComponent               = 0,
        EquivalentComponent            = 1,
        UndefinedComponent             = 2,
        MissingComponent               = 3,
        MissingComponentWhilePresentInOther = 4,
        DifferentComponent             = 5,
        DifferentPropertyValue         = 6,
        IncompleteSubComponent         = 7,
        NoComponentInList              = 8,
        NoCompleteComponentInList          = 9,
        NoEquivalentComponentValue     = 10,
        SpecificPropertyValue          = 11,
        OTHER_ERROR                    = 12
    }

    //	severity types
    public enum Severity
    {
        /// <summary>
        /// A larger value means more severe: info 0, warning 1, error 2. The protected default
        /// constructor and the message-only constructor without a severity both pick
        /// SEVERITYA_ERROR.
        /// </summary>
        SEVERITYA_ERROR   = 2,
        SEVERITYA_WARNING = 1,
        SEVERITYA_INFO    = 0
    };

    //    Base Component types
    public enum ComponentTypeBaseValue {
        /// <summary>
        /// Starting codes for each component family, spaced 1000 apart;
        /// OgcErrorBaseTypeNameProvider below builds its codes as Base plus an offset, and
        /// Undefined at 32767 lies above every base.
        /// </summary>
        Undefined      = 32767,    // undefined component type
        Style          = 5000,     // STYLE
        Maps           = 4000,     // MAPS
        Topology       = 3000,     // TOPOLOGY
        Geometry       = 2000,     // GEOMETRY
        SpatialReferenceSystems   = 1000,     // SPATIAL_REFERENCE_SYSTEM
        Base           = 0         // BASE
    };

    private ErrorType       m_errorType;
    private Severity        m_severity;
    /// <summary>
    /// Container and component types are plain ints rather than an enum, so a code from any family,
    /// its base value plus an offset, can be stored here.
    /// </summary>
    private int             m_containerType;
    private System.String   m_containerID;
    private int             m_errorComponentType;
    private System.String   m_errorComponentID;
    /// <summary>
    /// Optional free-text details; constructors that take fewer of them leave the rest null, and
    /// the getters then return null.
    /// </summary>
    private System.String   m_additional1;
    private System.String   m_additional2;
    private System.String   m_additional3;

    /// <summary>
    /// Usable only from derived classes; it yields an OTHER_ERROR at error severity with zero type
    /// codes and every string null.
    /// </summary>
    protected OgcError()
    {
        m_errorType           = ErrorType.OTHER_ERROR;
        m_severity            = Severity.SEVERITYA_ERROR;
        m_containerType       = 0;
        m_containerID         = null;
        m_errorComponentType  = 0;
        m_errorComponentID    = null;
        m_additional1         = null;
        m_additional2         = null;
        m_additional3         = null;
    }

    /// <summary>
    /// Message-only error at a chosen severity; m_containerType and m_errorComponentType are not
    /// set here and keep the int default of zero.
    /// </summary>
    public OgcError( Severity severity, System.String additional1 )
    {
        m_errorType           = ErrorType.OTHER_ERROR;
        m_severity            = severity;
        m_containerID         = null;
        m_errorComponentID    = null;
        m_additional1         = additional1;
        m_additional2         = null;
        m_additional3         = null;
    }
    /// <summary>
    /// Same as the constructor above, but with the severity fixed to SEVERITYA_ERROR.
    /// </summary>
    public OgcError (System.String additional1 )
    {
        m_errorType           = ErrorType.OTHER_ERROR;
        m_severity            = Severity.SEVERITYA_ERROR;
        m_containerID         = null;
        m_errorComponentID    = null;
        m_additional1         = additional1;
        m_additional2         = null;
        m_additional3         = null;
    }

    /// <summary>
    /// Full form setting every field; the three overloads that follow take the same leading
    /// arguments and set the trailing additional strings they lack to null.
    /// </summary>
    public OgcError (   ErrorType                         errorType,
                        Severity                          severity,
                        int                               containerType,
                        System.String                     containerID,
                        int                               errorComponentType,
                        System.String                     errorComponentID,
                        System.String                     additional1,
                        System.String                     additional2,
                        System.String                     additional3)
    {
        m_errorType           = errorType;
        m_severity            = severity;
        m_containerType       = containerType;
        m_containerID         = containerID;
        m_errorComponentType  = errorComponentType;
        m_errorComponentID    = errorComponentID;
        m_additional1         = additional1;
        m_additional2         = additional2;
        m_additional3         = additional3;
    }

    public OgcError (    ErrorType                         errorType
                        ,Severity                          severity
                        ,int                               containerType
                        ,System.String                     containerID
                        ,int                               errorComponentType
                        ,System.String                     errorComponentID
                        ,System.String                     additional1
                        ,System.String                     additional2
                  )
    {
        m_errorType           = errorType;
        m_severity            = severity;
        m_containerType       = containerType;
        m_containerID         = containerID;
        m_errorComponentType  = errorComponentType;
        m_errorComponentID    = errorComponentID;
        m_additional1         = additional1;
        m_additional2         = additional2;
        m_additional3         = null;
    }

    public OgcError (    ErrorType                         errorType
                        ,Severity                          severity
                        ,int                               containerType
                        ,System.String                     containerID
                        ,int                               errorComponentType
                        ,System.String                     errorComponentID
                        ,System.String                     additional1
                  )
    {
        m_errorType           = errorType;
        m_severity            = severity;
        m_containerType       = containerType;
        m_containerID         = containerID;
        m_errorComponentType  = errorComponentType;
        m_errorComponentID    = errorComponentID;
        m_additional1         = additional1;
        m_additional2         = null;
        m_additional3         = null;
    }

    public OgcError (    ErrorType                         errorType
                        ,Severity                          severity
                        ,int                               containerType
                        ,System.String                     containerID
                        ,int                               errorComponentType
                        ,System.String                     errorComponentID)
    {
        m_errorType           = errorType;
        m_severity            = severity;
        m_containerType       = containerType;
        m_containerID         = containerID;
        m_errorComponentType  = errorComponentType;
        m_errorComponentID    = errorComponentID;
        m_additional1         = null;
        m_additional2         = null;
        m_additional3         = null;
    }

    /// <summary> Returns status of this error message</summary>
    ///
    /// <returns> Error severity </returns>
    public Severity GetSeverity()
    {
        return m_severity;
    }

    /// <summary> Set error message status. </summary>
    ///
    /// <param name="severity"> Severity </param>
    ///
    /// <returns> True = success, False = failure  </returns>
    public bool SetSeverity( Severity severity)
    {
        // No value is checked or rejected, so the method always returns true.
        m_severity = severity;
        return true;
    }

    /// <summary> Returns containerType of this error. </summary>
    ///
    /// <returns> containerType </returns>
    public int GetContainerType()
    {
        return m_containerType;
    }

    /// <summary> Returns idContainer of this error. </summary>
    ///
    /// <returns> idContainer </returns>
    public System.String GetContainerID()
    {
        return m_containerID;
    }

    /// <summary> Returns errorComponentType of this error. </summary>
    ///
    /// <returns> errorComponentType  </returns>
    public int GetErrorComponentType()
    {
        return m_errorComponentType;
    }

    /// <summary> Returns errorComponentId of this error. </summary>
    ///
    /// <returns> errorComponentId  </returns>
    public System.String GetErrorComponentID()
    {
        return m_errorComponentID;
    }

    /// <summary> Returns additional1  of this error. </summary>
    ///
    /// <returns>  additional1 (can be NULL) </returns>
    public System.String GetAdditional1()
    {
        return m_additional1;
    }


    /// <summary> Returns additional2  of this error. </summary>
    ///
    /// <returns>  additional2 (can be NULL) </returns>
    public System.String GetAdditional2()
    {
        return m_additional2;
    }

    /// <summary> Returns additional3  of this error. </summary>
    ///
    /// <returns>  additional3 (can be NULL) </returns>
    public System.String GetAdditional3()
    {
        return m_additional3;
    }

    // ----------------------- to register a new TypeNameProvider, use the
    //                         following static member function ---------------------
    //                                RegisterTypeNameProvider(IOgcErrorTypeNameProvider typeNameProvider);
    public static void RegisterTypeNameProvider(IOgcErrorTypeNameProvider typeNameProvider)
    {
        // The shared list is created on the first registration and stays null until then.
        if (m_listOfTypeNameProviders == null)
        {
            m_listOfTypeNameProviders = new ArrayList();
        }

        // ArrayList.Add does no duplicate check and accepts null, so registering the same provider
        // twice stores it twice, and a null argument is stored as well.
        m_listOfTypeNameProviders.Add(typeNameProvider);
    }
    //  ---------------------------------------------------------------------------

    protected void ValidateInvariants() {}

    /// <summary>
    /// Static, so one list serves every OgcError; providers keep their registration order, and no
    /// member of this class removes them.
    /// </summary>
    private static ArrayList m_listOfTypeNameProviders = null;    // list of TypeNameProviders

}; // of OgcError class



// some unit conversion
public class OgcUnitConversion
{
    // from DMS angle to decimal angle in degrees
    public static double dmsToDegree(double dmsAngle)
    {
            double dMinutesr;
            double dMinutes;
            double dSeconds;
            double dDegree;
            double dDeg;

            // Works on the absolute value and puts the sign back at the end, so -12.3045 gives
            // -12.5125. The integer part is degrees, the first two decimals are minutes and the
            // next two are seconds: 12.3045 gives 12 degrees and 30.45 scaled minutes, that is 30
            // minutes and 45 seconds, then 45/3600 + 30/60 + 12 = 12.5125.
            dDeg = System.Math.Abs ( dmsAngle );
            // Adding 0.4 before flooring moves dDegree up to the next degree when the fraction is
            // 0.6 or more. The branch below then takes 60 minutes back out, so minutes of 60 or
            // more carry into the degree: 12.75 reads as 13 degrees 15 minutes.
            dDegree = (int)(System.Math.Floor ( dDeg + 0.4 ) + 0.0000001);
            if (dDeg + 0.1 < dDegree)
                dMinutesr = ((dDeg - 0.6 -  (dDegree -1.0)) * 100);
            else
                dMinutesr = (dDeg - dDegree) * 100;

            // Minutes use the same rounding and carry, so seconds of 60 or more move into the next
            // minute: 12.3075 becomes 12 degrees 31 minutes 15 seconds.
            dMinutes = (int)(System.Math.Floor ( dMinutesr + 0.4 ) + 0.00000001);
            if (dMinutesr + 0.1 < dMinutes)
                dSeconds = (dMinutesr - 0.6 - (dMinutes -1.0)) * 100;
            else
                dSeconds = (dMinutesr - dMinutes) * 100;

            dSeconds /= 3600.0;
            dSeconds += dMinutes /60.0;
            dSeconds += dDegree;

            if (dmsAngle < 0)
                    dSeconds = (-1.0) * dSeconds;
            return dSeconds;
    }

    // from DDMM.MMM angle to decimal angle in degrees
    public static double dmToDegree(double dmAngle)
    {
            double dMinutesr;
            double dMinutes;
            double dDegree;
            double dDeg;

            // Uses the same degree split and minute carry as dmsToDegree, but everything after the
            // decimal point, times 100, counts as minutes, decimals included. So 45.3015 gives
            // 30.15 minutes and 45 + 30.15/60 = 45.5025, and the sign is put back for negative
            // input.
            dDeg = System.Math.Abs ( dmAngle );
            dDegree = (int)(System.Math.Floor ( dDeg + 0.4 ) + 0.0000001);
            if (dDeg + 0.1 < dDegree)
                    dMinutesr = ((dDeg - 0.6 - (dDegree -1.0)) * 100.0);
            else
                    dMinutesr = (dDeg - dDegree) * 100.0;

            dMinutes = dMinutesr/60.0 + dDegree;
            if (dmAngle < 0)
                    dMinutes = (-1.0) * dMinutes;
            return dMinutes;
    }
}  // of OgcUnitConversion

public partial class OgcErrorBaseTypeNameProvider : IOgcErrorTypeNameProvider
{
    /// <summary>
    /// Codes for base components run from Base + 0 through Base + 20, that is 0 to 20, with
    /// OTHER_BASE_COMPONENT last. Cast to int, they fit OgcError's containerType and
    /// errorComponentType arguments.
    /// </summary>
    public enum ComponentType
    {
        Identifier                         = (int)OgcError.ComponentTypeBaseValue.Base + 0,
        Unit                               = (int)OgcError.ComponentTypeBaseValue.Base + 1,
        LinearUnit                         = (int)OgcError.ComponentTypeBaseValue.Base + 2,
        AngleUnit                          = (int)OgcError.ComponentTypeBaseValue.Base + 3,
        Quantity                           = (int)OgcError.ComponentTypeBaseValue.Base + 4,
        PropertyType                       = (int)OgcError.ComponentTypeBaseValue.Base + 5,
        QuantityType                       = (int)OgcError.ComponentTypeBaseValue.Base + 6,
        Property                           = (int)OgcError.ComponentTypeBaseValue.Base + 7,
        Operation                          = (int)OgcError.ComponentTypeBaseValue.Base + 8,
        BoolValueLimitation                = (int)OgcError.ComponentTypeBaseValue.Base + 9,
        DescribedObject                    = (int)OgcError.ComponentTypeBaseValue.Base + 10,
        DoubleValueLimitation              = (int)OgcError.ComponentTypeBaseValue.Base + 11,
        Enumeration                        = (int)OgcError.ComponentTypeBaseValue.Base + 12,
        IntegerValueLimitation             = (int)OgcError.ComponentTypeBaseValue.Base + 13,
        MinMaxValueLimitation              = (int)OgcError.ComponentTypeBaseValue.Base + 14,
        OperationCollection                = (int)OgcError.ComponentTypeBaseValue.Base + 15,
        ScaleValueLimitation               = (int)OgcError.ComponentTypeBaseValue.Base + 16,
        StringValueLimitation              = (int)OgcError.ComponentTypeBaseValue.Base + 17,
        ValueLimitation                    = (int)OgcError.ComponentTypeBaseValue.Base + 18,
        ObjectCollection                   = (int)OgcError.ComponentTypeBaseValue.Base + 19,
        OTHER_BASE_COMPONENT               = (int)OgcError.ComponentTypeBaseValue.Base + 20
    };

    protected void ValidateInvariants() { }
}; // of OgcErrorBaseTypeNameProvider class

}
