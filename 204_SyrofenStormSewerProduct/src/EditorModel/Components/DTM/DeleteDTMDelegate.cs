/*
 * Void callback that is handed one DTMSettingElement and returns nothing.
 */
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    public delegate void DeleteDTMDelegate(DTMSettingElement dtmSetting);
}
