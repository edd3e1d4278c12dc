///<summary>
///    IXSALIO version of support element types.
///</summary>
///<remarks>
///    NOTE: the numeric values correspond directly to the legacy HmDomains.h HmSupportElementType.
///</remarks>
public enum IxsalioSupportElementType
{
   ///<summary>Ixsalio version</summary>
   CatalogPipeElementManager = 1,
   ///<summary>Ixsalio version</summary>
   CompositeOutletStructureElementManager = 2,
   ///<summary>Ixsalio version</summary>
   ProfileElementManager = 3,
   ///<summary>Ixsalio version</summary>
   PollutantElementManager = 4,
   ///<summary>Ixsalio version</summary>
   AquifersElementManager = 5,
   ///<summary>Ixsalio version</summary>
   ControlSetElementManager = 6,
   ///<summary>Ixsalio version</summary>
   PumpCurveElementManager = 7,
   ///<summary>Ixsalio version</summary>
   LandUseElementManager = 8,
   ///<summary>Ixsalio version</summary>
   ControlStructureElementElementManager = 9,
   ///<summary>Ixsalio version</summary>
   StormEventElementManager = 10,
   ///<summary>Ixsalio version</summary>
   PatternElementManager = 11,
   ///<summary>Ixsalio version</summary>
   ExtremeFlowFactorElementManager = 12,
   ///<summary>Ixsalio version</summary>
   UnitSanitaryLoadElementManager = 13,
   ///<summary>Ixsalio version</summary>
   PatternSetupElementManager = 15,
}
