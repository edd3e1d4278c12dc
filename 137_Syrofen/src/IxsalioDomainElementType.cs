///<summary>
///    IXSALIO version of domain element types.
///</summary>
///<remarks>
///    NOTE: the numeric values correspond directly to the legacy HmDomains.h HmDomainElementType.
///</remarks>
public enum IxsalioDomainElementType
{
   ///<summary>Ixsalio version</summary>
   ManholeElementManager = 1,
   ///<summary>Ixsalio version</summary>
   CatchBasinElementManager = 2,
   ///<summary>Ixsalio version</summary>
   ConduitElementManager = 3,
   ///<summary>Ixsalio version</summary>
   ChannelElementManager = 4,
   ///<summary>Ixsalio version</summary>
   OutfallElementManager = 5,
   ///<summary>Ixsalio version</summary>
   CatchmentElementManager = 6,
   ///<summary>Ixsalio version</summary>
   PondElementManager = 7,
   ///<summary>Ixsalio version</summary>
   PondOutletStructureElementManager = 8,
   ///<summary>Ixsalio version</summary>
   CrossSectionNodeElementManager = 9,
   ///<summary>Ixsalio version</summary>
   GutterLinkElementManager = 10,
   ///<summary>Ixsalio version</summary>
   StandardPumpElementManager = 68,
   ///<summary>Ixsalio version</summary>
   WetWellElementManager = 12,
   ///<summary>Ixsalio version</summary>
   PressureJunctionElementManager = 13,
   ///<summary>Ixsalio version</summary>
   PressurePipeElementManager = 14,
   ///<summary>Ixsalio version</summary>
   JunctionChamberElementManager = 15,
}
