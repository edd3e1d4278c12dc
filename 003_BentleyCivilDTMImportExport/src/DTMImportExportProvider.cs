using System.Runtime.InteropServices;

namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// A delegate callback used for getting information about features from DTM file formats such as LandXML
    /// </summary>
    /// <param name="featureId">The Feature ID</param>
    /// <param name="featureDefinitionName">The name of the definition type</param>
    /// <param name="featureName">The name of the feature</param>
    /// <param name="featureType">The feature type - 0=point, 1=line string, 2=compoundstring</param>
    /// <param name="points">A list of points that make up the feature, If Point, only one point will exist</param>
    /// <param name="numberOfPoints">The number of items in the list of points.</param>
    public delegate void DTMImportExportFeatureDelegate(long featureId,
        [MarshalAs(UnmanagedType.LPWStr)]
        string featureDefinitionName,
        [MarshalAs(UnmanagedType.LPWStr)]
        string featureName,
        [MarshalAs(UnmanagedType.LPWStr)]
        string description,
        int featureType,
        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)]
        Geometry.DPoint3d[] points,
        int numberOfPoints);

    /// <summary>
    /// This structure is used to get feature information from a Host application to an DTM Import/Export
    /// application provider during a Export call
    /// </summary>
    public struct DTMExportFeatureInfo
    {
        /// <summary>
        /// The DTM Feature ID from the DTM
        /// </summary>
        public long DTMFeatureID;
        /// <summary>
        /// The Name of the feature
        /// </summary>
        public string FeatureName;
        /// <summary>
        /// A string containing the definition of the feature
        /// </summary>
        public string FeatureDefinition;
    }

    class Constants
    {
        public const string LOCALIZABLE_STRINGS_RESOURCES_ROOT = "Bentley.Civil.DTM.ImportExport.LocalizableStrings";
    }
}
