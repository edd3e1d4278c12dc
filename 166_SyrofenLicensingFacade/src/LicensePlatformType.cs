namespace Syrofen.LicensingFacade
{
    /// <summary>
    /// Values are stored codes. Unknown = 0 is what an unset field holds.
    /// </summary>
    public enum LicensePlatformType
    {
        Unknown = 0,
        MicroStation = 1,
        AutoCAD = 2,
        ArcGIS = 3,
        Standalone = 4,
        Navigator = 5,
        MX = 6,
        TELREMEX = 7,        
        InRoads = 8,
        OpenPlantModeler = 9,
        OutlookConnector = 10,
        SharePointConnector = 11,
        ProjectWise = 12,
        Browser = 13,
        BentleyCloudServicesApplication = 14,
        BentleyCloudServicesBentleyAccount = 15,
        StandaloneWithBentleyAccountSupport = 16,
        MapMobile = 17,
        ModelBuilderMap = 18,
        Server = 19,
        // The water SCADA platform, on which the SCADA simulator's auto compute runs (217).
        WaterSCADA = 20,
        // The SewerGEMS platform, under which 204's feature manager runs its queries in light mode (another version's;
        // no platform here is it); numbered away from the others.
        SewerGEMS = 20401,
    }
}
