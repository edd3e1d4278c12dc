/*
 * Reports the platform and its view count, and for each view index returns the scenario and
 * symbology definition IDs through out parameters.
 */
namespace Syrofen.Framework.Support
{
    public interface IPlatformSpecificMultipleViewData
    {
        PlatformType GetPlatformType();
        int GetViewCount();
        void GetViewData(int viewIndex, out int scenarioId, out int symbologyDefinitionId);
    }
}
