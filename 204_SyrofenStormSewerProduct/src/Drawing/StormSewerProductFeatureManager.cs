/*
 * Adapts the shared stand-alone feature manager to the storm sewer drawing. It registers one
 * default layer definition per element type, in the order the drawing helper supplies, and empties
 * a fixed set of layer definitions by id. It keeps a new element's user-defined-length flag in
 * step with the drawing's scaled option. It answers one drawing query itself and passes every
 * other query type to the base class. The water drop trace entry point builds a point-pick
 * interaction from the pick request, the drawing control delegate and the application event
 * channel. All layer work goes through GraphicalProject.Drawing, so that drawing has to be
 * available before these overrides run.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.StormSewer.Drawing;
using Syrofen.LoadBuilder.Library;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.StormSewerProduct.Drawing
{
    /// <summary>
    /// Storm Sewer <see cref="IDrawingFeatureManager"/> that allows creation of user layers that display domain element information.
    /// </summary>
    public class StormSewerProductFeatureManager : StandAloneFeatureManagerBase, IWaterDropTraceFeatureManager
    {
        #region WaterDropTraceFeatureManagerBase Members

        /// <summary>
        /// Passes the pick request, the drawing control delegate and the application event channel
        /// into the point-selection interaction's constructor; nothing else happens in this method.
        /// </summary>
        public void DoDTMWaterDropTraceMultiplePick(IDTMTraceMultiplePick dtmTraceMultiplePick)
        {
            WaterDropTraceSelectPointInteraction pointInteraction = new WaterDropTraceSelectPointInteraction(dtmTraceMultiplePick, DrawingControlDelegate(), GraphicalProject.ProjectManager.ApplicationModel.ApplicationEventChannel);
        }

        #endregion

        #region LayerFeatureManagerBase Members

        /// <summary>
        /// Forces initialization of the standard layer definitions.
        /// </summary>
        protected override void InitializeLayerDefinitions()
        {
            // The helper fixes the order, and definitions are added in exactly that order, one per
            // element type ID, so layer order in the drawing follows this array; an empty array
            // adds no layers.
            int[] elementTypeIDs = StormSewerProductDrawingHelper.Current.GetOrderedElementTypeIDs();
            for (int i = 0; i < elementTypeIDs.Length; ++i)
            {
                GraphicalProject.Drawing.AddLayerDefinition(StormSewerProductDrawingHelper.Current.GetDefaultLayerDefinition(GraphicalProject.Drawing, elementTypeIDs[i]));
            }
        }

        /// <summary>
        /// Empties each layer definition listed below by its id, one call per id, in this order;
        /// negative ids are looked up the same way as positive ones, and an id added by
        /// InitializeLayerDefinitions but absent from this list is not emptied here.
        /// </summary>
        protected override void EmptyAllLayerDefinitions()
        {
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0001));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0002));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0005));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0008));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0800));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0009));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0068));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0012));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0003));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0004));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0010));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0006));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0007));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0701));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(-0001));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(-0002));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(-0003));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0014));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0013));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0015));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0067));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0072));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0301));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0023));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0026));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0810));
            base.EmptyLayerDefinition(GraphicalProject.Drawing.GetLayerDefinition(0024));
        }

        #endregion

        protected override void SetDrawingOptionsScaled(IDomainProject project, int elementTypeID, int id)
        {
            // Acts only for element type ID 3; for every other type the field is left untouched.
            if (elementTypeID == 3)
            {
                IDomainDataSet domainDataSet = project.DomainDataSet;
                IPrototypeDomainElementManager pipeManager = domainDataSet.PrototypeDomainElementManager(elementTypeID);
                // Reads the Scaled drawing option from the lead project file, which this cast
                // expects to be a GraphicalDomainSettingsFile.
                bool scaled = ((GraphicalDomainSettingsFile)(Project as ProjectBase).LeadProjectFile).DrawingOptions.Scaled;
                IEditField isUserDefinedLengthField = (IEditField)domainDataSet.FieldManager.DomainElementField("Physical_IsUserDefinedLength", "Physical",
                        StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID));

                // The condition reduces to "no prototypes, or active prototype id 0". Example:
                // Scaled true writes false to Physical_IsUserDefinedLength, and Scaled false
                // writes true; with a non-zero active prototype the field keeps its current value.
                if (pipeManager.Count == 0 || (pipeManager.Count > 0 && pipeManager.ActivePrototypeID == 0))     // only set the field to true when the prototype id is 0
                {
                    isUserDefinedLengthField.SetValue(id, !scaled);
                }
            }
        }

        public override HmIDCollection ExecuteDrawingQuery(DrawingQueryType drawingQueryType, IDomainProject project, NumericPresentationManager numericPresentationManager, IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator, out string errorMessage)
        {
            // Only this query type is handled here; errorMessage is set to empty because the out
            // parameter must be assigned on this path and the query reports nothing through it.
            if (drawingQueryType == DrawingQueryType.PropertyConnectionsNotConnectedToClosestLink)
            {
                errorMessage = string.Empty;
                // Light mode is chosen from the license platform type and passed to both the new
                // data set and the query, so both run in the same mode.
                bool runInLightMode = project.ProjectManager.ApplicationModel.Description.LicensePlatformType == Syrofen.LicensingFacade.LicensePlatformType.SewerGEMS;
                // The nested using blocks dispose the query first and then the data set, whether
                // Execute returns or throws.
                using (IDataSet dataSet = PlatformSupportLibrary.NewDataSet(runInLightMode))
                {
                    using (PropertyConnectionsNotConnectedToClosestLinkQuery query = new PropertyConnectionsNotConnectedToClosestLinkQuery(project.DomainDataSet, dataSet, runInLightMode))
                    {
                        return query.Execute(messageHandler, progressIndicator);
                    }                
                }
            }
            else
            {
                // Every other query type, including its errorMessage, comes from the base
                // implementation unchanged.
                return base.ExecuteDrawingQuery(drawingQueryType, project, numericPresentationManager, queryParameters, messageHandler, progressIndicator, out errorMessage);
            }
        }
    }
}
