/*
 * Void callback that is handed one DTMSettingElement and returns no result.
 */
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    public delegate void RefreshDTMSettingContourDelegate(DTMSettingElement dtmSetting);
}
