using System;

namespace Bentley.Civil.MX.StyleSetReader
{
    internal struct mxDrawCodes
    {
        internal MXStyleHeader StyleHeader;
        internal string[] CodeLines;
    }

    /// <summary>
    /// The MX String typess specified for this feature
    /// </summary>
    /// <remarks>This type is used in the following way
    /// When inserting features while survey drawing the string type defines 
    /// the command that will be called once a feature has been located see SouvG command for details
    /// When viewing and editing features this is used as a filter and string types that are not included
    /// will not be displayed, nor will the feature be selectable.
    /// </remarks>
    public enum MXStringType
    {
        /// <summary>
        ///   ContourString
        /// </summary>
        ContourString = 0x0000001,

        /// <summary>
        ///   FeatureString
        /// </summary>
        FeatureString = 0x0000002,

        /// <summary>
        /// Survey Station String
        /// </summary>
        SurveyStationString = 0x0000004,

        /// <summary>
        ///   Survey String
        /// </summary>
        SurveyString = 0x0000008,

        /// <summary>
        /// Interface String
        /// </summary>
        InterfaceString = 0x00000010,

        /// <summary>
        /// Section String
        /// </summary>
        SectionString = 0x00000020,

        /// <summary>
        /// Master String
        /// </summary>
        MasterString = 0x00000040,

        /// <summary>
        /// Area String
        /// </summary>
        AreaString = 0x00000080,

        /// <summary>
        /// Cadastre String
        /// </summary>
        CadastreString = 0x00000100,

        /// <summary>
        /// Volumer String
        /// </summary>
        VolumeString = 0x00000200,

        /// <summary>
        /// Visisbilty String
        /// </summary>
        VisibilityString = 0x00000400,

        /// <summary>
        /// End Area String
        /// </summary>
        EndAreaString = 0x00000800,

        /// <summary>
        /// Geometry String
        /// </summary>
        GeometryString = 0x00001000,

        /// <summary>
        /// Drainage String
        /// </summary>
        DrainageString = 0x00002000,

        /// <summary>
        /// Text String
        /// </summary>
        TextString = 0x00004000,

        /// <summary>
        /// Triangulation String
        /// </summary>
        TriangulationString = 0x00008000,

        /// <summary>
        /// Point Feature String
        /// </summary>
        PointFeatureString = 0x00010000
    };


    /// <summary>
    /// Terrain-model role of a feature; values start at 1, so zero is not a defined member.
    /// </summary>
    public enum DTMFeatureType
    {
        /// <summary>
        /// Feature only, not included but not forbidden.
        /// </summary>
        DoNotTriangulate = 1,
        /// <summary>
        /// A spot feature that is not connected with any others
        /// </summary>
        Spot,
        /// <summary>
        /// A group of linear features
        /// </summary>
        BreakLine,
        /// <summary>
        /// A group of lines with a contour value
        /// </summary>
        Contour,
        /// <summary>
        /// A group of points that define an area in which no triangles will be formed
        /// </summary>
        Void,
        /// <summary>
        /// A group of linear features that define an area in which no triangles will be formed
        /// </summary>
        BreakVoid,
        /// <summary>
        /// A group of linear features that define an area in which no triangles will be formed and the surface will drape through that area.
        /// </summary>
        DrapeVoid,
        /// <summary>
        /// A group of linear features that define an isolated area in which no triangles will be formed
        /// </summary>
        Island,
        /// <summary>
        /// A groiup of lines that define the edge of a DTM. No triangles will be formed outside this boundary.
        /// </summary>
        Boundary,
        /// <summary>
        /// A group of lines that define the edge of a DTM but are within the triangulation extents.
        /// </summary>
        DrapeBoundary,
        /// <summary>
        /// A group of points that define an area that will be removed from the triangulation
        /// </summary>
        Hole
    }

}
