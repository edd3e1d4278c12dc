using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Support.Actions.Drawing
{
    /// <summary>
    /// Encapsulates the action of changing geometry for domain elements.
    /// </summary>
    public class GeometryChangedAction : ElementsModifiedActionBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a GeometryChangedAction that derives from <see cref="ElementsModifiedActionBase"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <param name="arguments">The <see cref="DomainElementsChangedEventArgs"/> associated with this action.</param>
        public GeometryChangedAction(IQueryGraphicalApplicationState queryApplicationState, DomainElementsChangedEventArgs arguments)
            : base("GeometryChangedAction", queryApplicationState, arguments)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to change geometry for domain elements.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // Every lookup below uses the project and element type carried by the event arguments,
            // not the current project, so the action still works if the current project has
            // changed since the event was raised.
            IDomainProject project = this.Arguments.Project;
            IDomainElementManager manager = project.DomainDataSet.DomainElementManager(this.Arguments.ElementTypeID);

            IDomainElementType type = manager.DomainElementType();
            IField geometryField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            // The feature is only rewritten when the geometry attribute is among the changed
            // attributes; otherwise nothing is touched and false is returned so the caller knows
            // no update ran.
            if (this.Arguments.AttributeIds.Contains(geometryField.Id))
            {
                // geometry changed...update the feature
                IGeometryPolylineField geometryPolylineField = null;
                IGeometryPolygonField geometryPolygonField = null;
                IGeometryPointField geometryPointField = null;

                IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

                // Undefined and branch shapes are treated as points. A shape type not listed here
                // falls through with no update but still returns true.
                switch (type.DomainElementShapeType())
                {
                    case DomainElementShapeType.Undefined:
                    case DomainElementShapeType.Point:
                    case DomainElementShapeType.Branch:
                        // The field is fetched again under the interface for this shape; a cast
                        // that does not match the element type would throw here.
                        geometryPointField = (IGeometryPointField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                        // The default DomainDataSet geometery units are in Feet at this time.  The reason for this is that when it was converted from the version 1.0 HMI code the
                        // code assumed feet.  The DomainDataSet was simply a file fully generated from the HMI spreadsheets.  Since this was assumed to be a Model pre version 2003+1
                        // nothing else special was required, since things such as unit conversion is all handled at the "item getter" level in the file format.  For convenience of
                        // calling code I will explicitly set the unit type to Feet
                        geometryPointField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        // An empty element id list leaves the drawing unchanged, but the method
                        // still reports that it ran.
                        for (var i = 0; i < this.Arguments.ElementIds.Count; i++)
                        {
                            var elementId = this.Arguments.ElementIds[i];
                            GeometryPoint geometryPoint = geometryPointField.GetPoint(elementId);
                            featureManager.UpdateNodeFeatureGeometry(this.Arguments.Project, this.Arguments.ElementTypeID, elementId, geometryPoint);
                        }
                        break;
                    case DomainElementShapeType.Polygon:
                        // Polygon geometry is read as rings, one array of points per ring, and
                        // passed to the feature manager as a whole.
                        geometryPolygonField = (IGeometryPolygonField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                        // The default DomainDataSet geometery units are in Feet at this time.  The reason for this is that when it was converted from the version 1.0 HMI code the
                        // code assumed feet.  The DomainDataSet was simply a file fully generated from the HMI spreadsheets.  Since this was assumed to be a Model pre version 2003+1
                        // nothing else special was required, since things such as unit conversion is all handled at the "item getter" level in the file format.  For convenience of
                        // calling code I will explicitly set the unit type to Feet
                        geometryPolygonField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        for (var i = 0; i < this.Arguments.ElementIds.Count; i++)
                        {
                            var elementId = this.Arguments.ElementIds[i];
                            GeometryPoint[][] geometryPoints = geometryPolygonField.GetRings(elementId);
                            featureManager.UpdatePolygonFeatureGeometry(this.Arguments.Project, this.Arguments.ElementTypeID, elementId, geometryPoints);
                        }
                        break;
                    case DomainElementShapeType.Link:
                        // Links carry a single ordered point array, so the vertex order from the
                        // field is passed on unchanged.
                        geometryPolylineField = (IGeometryPolylineField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

                        // The default DomainDataSet geometery units are in Feet at this time.  The reason for this is that when it was converted from the version 1.0 HMI code the
                        // code assumed feet.  The DomainDataSet was simply a file fully generated from the HMI spreadsheets.  Since this was assumed to be a Model pre version 2003+1
                        // nothing else special was required, since things such as unit conversion is all handled at the "item getter" level in the file format.  For convenience of
                        // calling code I will explicitly set the unit type to Feet
                        geometryPolylineField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        for (var i = 0; i < this.Arguments.ElementIds.Count; i++)
                        {
                            var elementId = this.Arguments.ElementIds[i];
                            GeometryPoint[] geometryPoints = geometryPolylineField.GetPoints(elementId);
                            featureManager.UpdateLinkFeatureGeometry(this.Arguments.Project, this.Arguments.ElementTypeID, elementId, geometryPoints);
                        }
                        break;
                }
                return true;
            }
            return false;
        }

        #endregion
    }
}
