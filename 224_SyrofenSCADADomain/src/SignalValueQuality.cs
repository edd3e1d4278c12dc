/*
 * Codes a signal reading's quality in one byte: bad codes lie below 0x40, uncertain ones run from
 * 0x40 to 0x58, good ones start at 0xC0, and none is 0xff.
 */
namespace Syrofen.SCADA.Domain
{
    public enum SignalValueQuality
    {
        /// <summary>
        /// Zero is bad, so a default-initialized quality reads as bad.
        /// </summary>
        bad                                 = 0x00, 
        badLowLimit                         = 0x01, 
        badHighLimit                        = 0x02, 
        badConstant                         = 0x03, 
        badConfigurationError               = 0x04,  
        badNotConnected                     = 0x08, 
        badDeviceFailure                    = 0x0c, 
        badSensorFailure                    = 0x10, 
        badLastKnownValue                   = 0x14, 
        badCommFailure                      = 0x18, 
        badOutOfService                     = 0x1c, 
        badWaitingForInitialData            = 0x20, 
        uncertain                           = 0x40, 
        uncertainLastUsableValue            = 0x44, 
        uncertainSensorNotAccurate          = 0x50, 
        uncertainEUExceeded                 = 0x54, 
        uncertainSubNormal                  = 0x58, 
        good                                = 0xC0, 
        goodLocalOverride                   = 0xD8,
        none                                = 0xff,

        /// <summary>
        /// 99999 is above 255, so no single-byte quality code can equal it.
        /// </summary>
        noLicense = 99999 // assumed not to conflict with any of the other enums 
    }


}
