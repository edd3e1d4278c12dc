/*
 * Lists the kinds of data source unit attributes, such as pressure, level and flow.
 */
namespace Syrofen.SCADA.Forms
{
    public enum DatasourceUnitsAttributeType
    {
        TargetHydraulicGrade,
        Pressure,
        Level,
        DemandBaseFlow,
        HydraulicGrade,
        Flow,
        SuctionHydraulicGrade,
        DischargeHydraulicGrade,
        SuctionPressure,
        DischargePressure,
        InitialFlowSetting,
        ObservedRENDATIASetting
    }
}
