using System.Collections.Generic;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using ECObjects;
    using ECObjects.Instance;

    /// <summary>
    /// This interface supports validation for a relational storage session
    /// </summary>
    public interface IECValidatingRelationalStorageSession : IECRelationalStorageSession, IECDump
    {
        /// <summary>
        /// Validate the given property value and column definition
        /// </summary>
        /// <param name="propertyValue">Property value to validate</param>
        /// <param name="columnDefinition">Column definition to validate</param>
        /// <param name="useCompositeSurfaceForMultipolygon">
        ///   <list type="bullet">
        ///     <item>
        ///     <description><b>true</b> If session should use CompositeSurface for exceeding MultiPolygon limits</description>
        ///     </item>
        ///     <item>
        ///     <description><b>false</b> If session should split MultiPolygons to conform with MultiPolygon limit</description>
        ///     </item>
        ///   </list>
        ///   Default value is determined by the content provider context setting
        /// </param>
        /// <returns>A collection of messages resulting from the validation</returns>
        IList<ECValidationMessage> Validate(IECPropertyValue propertyValue, IECColumnDefinition columnDefinition, bool useCompositeSurfaceForMultipolygon);
    }
}
