/*
 * Conduit-specific checks built on IElementValidation. All methods but one take an element id, the
 * value to check and an isValidating flag. Only ValidateCatalogConduitSelected returns a value, so
 * the other checks can only report through side effects such as the inherited UserNotifications
 * list.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer
{
    public interface IConduitValidation : IElementValidation
    {
        void ValidateSpan(int id, double span, bool isValidating);
        void ValidateRise(int id, double rise, bool isValidating);
        void ValidateDiameter(int id, double diameter, bool isValidating);
        /// <summary>
        /// Takes the friction method alongside the value, so the roughness can be judged against
        /// the method it belongs to.
        /// </summary>
        void ValidateRoughness(int id, double roughness, HmFrictionMethodEnum frictionMethod, bool isValidating);
        /// <summary>
        /// Overloaded on the roughness enum: one form takes RoughnessTypeEnum and the other takes
        /// CatalogConduitRoughnessTypeEnum, both paired with the conduit shape.
        /// </summary>
        void ValidateAgainstInvalidRoughnessTypeByShapeType(int id, RoughnessTypeEnum roughnessType, ConduitShapeEnum conduitShapeType, bool isValidating);
        void ValidateAgainstInvalidRoughnessTypeByShapeType(int id, CatalogConduitRoughnessTypeEnum roughnessType, ConduitShapeEnum conduitShapeType, bool isValidating);
        void ValidateSlope(int conduitId, double slope, bool isValidating);
        /// <summary>
        /// One method serves both conduit ends; startOrStopFieldName carries which end's field is
        /// being checked.
        /// </summary>
        void ValidateInvertWithNodeInvert(int id, double startOrStopInvert, double startOrStopNodeInvert, string startOrStopFieldName, bool isValidating);
        /// <summary>
        /// Returns a bool, unlike the other checks, and also receives the catalog conduit reader
        /// along with the chosen catalog id and class size.
        /// </summary>
        bool ValidateCatalogConduitSelected(int id, int catalogConduitId, string classSize, ICatalogConduitDataReader catalogConduitReader, bool isValidating);
        void ValidateNumberOfBarrels(int id, int numOfBarrels, bool isValidating);
        void ValidateUserDefinedLength(int id, double userDefinedLength, bool isValidating);
        void ValidateScaledLength(int id, double scaledLength, bool isValidating);
        /// <summary>
        /// Works on collections rather than one id: a list of conduits and a two-dimensional array
        /// of lists.
        /// </summary>
        void ValidateDesignConduitShapeAndMaterialInConduitCatalog(IList conduits, IList[,] designCatalogPipeLinks, bool isValidating);
        void ValidateInfiltrationRate(int id, double infiltrationRate, string formatterName, bool isValidating);
        void ValidateIrregularChannelsElevationValues(int domainElementID, double[] elevations, bool isValidating);
        void ValidateModifiedBasketHandle(int domainElementID, double rise, double span, bool isValidating);
        void ValidateRectTriangular(int domainElementID, double rise, double triangleHeight, bool isValidating);

    }
}
