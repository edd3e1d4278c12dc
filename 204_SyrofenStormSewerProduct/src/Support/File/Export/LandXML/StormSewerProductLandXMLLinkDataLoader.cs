/*
 * Builds the lookup dictionaries that the storm sewer link exporters read by field name and
 * element ID. One initializer reads invert settings, lengths and library item text for a given
 * link type. The other reads link geometry and the topology start and stop nodes, then the
 * roughness values. Each value is registered under its field name, with unit conversion for
 * elevations, lengths and the Darcy-Weisbach value, and the exporters read it back through
 * GetValue.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class StormSewerProductLandXMLLinkDataLoader : LandXmlLinkDataLoader
    {
        public StormSewerProductLandXMLLinkDataLoader(
            IDomainDataSet dataSet, UnitsLandXmlElement units,
            bool hasResults, DomainElementType baseLinkType, string calcEngine)
            : base(dataSet, units, hasResults, baseLinkType, calcEngine) { }

        protected override void InitializeFieldsAndReaders(DomainElementType baseLinkType)
        {
            // Lengths from geometry come from the geometry alternative, while inverts and user
            // lengths come from the physical alternative, so each needs its own active alternative
            // ID.
            int busAlternativeID = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int simAlternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);

            string[] fieldNames = new string[]
            {
                "Physical_SetInvertToUpstream",
                "Physical_SetInvertToDownstream",
                "Physical_UpstreamInvert",
                "Physical_DownstreamInvert",
            };

            // One reader serves all four invert fields. It is read on the base link type rather
            // than on the baseLinkType argument, which the user length fields below use instead.
            IAlternativeRecordDataReader pipeReader = this.GetDomainElementDataReader(
                AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager, fieldNames, simAlternativeID);
            this.AddDictionary("Physical_SetInvertToUpstream", pipeReader);
            this.AddDictionary("Physical_SetInvertToDownstream", pipeReader);
            // Invert elevations are registered in the export's elevation unit; the two flags carry
            // no unit.
            this.AddDictionary("Physical_UpstreamInvert", pipeReader, this.Units.ElevationUnit);
            this.AddDictionary("Physical_DownstreamInvert", pipeReader, this.Units.ElevationUnit);
            //Add length field/dict from base.
            IUnitizedField lengthField = (IUnitizedField)this.DomainDataSet.FieldManager.AlternativeField(
                "HMIGeometryScaledLength", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, busAlternativeID);
            
            // The flag and the user length are read on baseLinkType, which lets the exporter
            // choose between the user length and the scaled geometry length for each link.
            IField isUserLengthField = this.DomainDataSet.FieldManager.AlternativeField(
                "Physical_IsUserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)baseLinkType, simAlternativeID);

            IUnitizedField userLengthField = (IUnitizedField)this.DomainDataSet.FieldManager.AlternativeField(
                "Physical_UserDefinedLength", (int)AlternativeType.PhysicalAlternative, (int)baseLinkType, simAlternativeID);

            // Both length fields get the export's linear unit here, before GetValues is called on
            // them below to fill the dictionaries.
            lengthField.WorkingUnitIndex = this.Units.LinearUnit;
            userLengthField.WorkingUnitIndex = this.Units.LinearUnit;

            IDictionary lengthDictionary = lengthField.GetValues();
            IDictionary isUserLengthDictioanry = isUserLengthField.GetValues();
            IDictionary userLengthDictionary = userLengthField.GetValues();
            this.AddDictionary("HMIGeometryScaledLength", lengthDictionary);
            this.AddDictionary("Physical_IsUserDefinedLength", isUserLengthDictioanry);
            this.AddDictionary("Physical_UserDefinedLength", userLengthDictionary);
            
            // The library item and its description are added through AddDictionaryCheckingIfExists
            // on the user defined extensions alternative, with a default value passed in. The link
            // exporter writes them as the mxlibraryitem and mxlibraryitemtype attributes.
            this.AddDictionaryCheckingIfExists<string>(
                DomainElementType.BaseLinkElementManager,
                AlternativeType.HMIUserDefinedExtensionsAlternative,
                "LibraryItem",
                string.Empty);
            this.AddDictionaryCheckingIfExists<string>(
                DomainElementType.BaseLinkElementManager,
                AlternativeType.HMIUserDefinedExtensionsAlternative,
                "LibraryItemDescription",
                string.Empty);
        }

        protected override void InitializeFieldsAndReaders()
        {
            int busAlternativeID = this.GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
            int simAlternativeID = this.GetAlternativeID(AlternativeType.PhysicalAlternative);
            int topologyAlternativeID = this.GetAlternativeID(AlternativeType.HMIDataSetTopologyAlternative);

			// Link geometry is registered whole, and the link exporter casts each value to a
			// GeometryPoint array to pick a center point.
			IField modelingGeometryField =
			this.DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
					(int)AlternativeType.HmiDataSetGeometryAlternative,
					(int)DomainElementType.BaseLinkElementManager,
					busAlternativeID);
			IDictionary modelingGeometryDictionary = modelingGeometryField.GetValues();
			AddDictionary("HMIGeometry", modelingGeometryDictionary);

            string[] busFieldNames = new string[]
            {
                "HMITopologyStartNodeID",
                "HMITopologyStopNodeID",
            };

            // Start and stop node IDs share one topology reader. The link exporter uses them for
            // activity checks, node labels and network comparisons.
            IAlternativeRecordDataReader busReader = this.GetDomainElementDataReader(
                AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager, busFieldNames, topologyAlternativeID);
            this.AddDictionary("HMITopologyStartNodeID", busReader);
            this.AddDictionary("HMITopologyStopNodeID", busReader);

            // Roughness is loaded last through the overridable method, so a derived loader can
            // replace that step.
            this.InitializeRoughnessFieldsAndReaders();
        }

        protected override void InitializeRoughnessFieldsAndReaders()
        {
            int sewerVarainceAlternativeID = this.GetAlternativeID(
                AlternativeType.PhysicalAlternative);
            
            string[] sewerFieldNames = new string[]
            {
                "Physical_Material",
                "Physical_ManningsN",
                "Physical_HazenWilliamsC",
                "Physical_KuttersN",
                "Physical_DarcyWeisbachE",
            };

            // Roughness is read on the gravity link type, which holds the roughness values in a
            // storm-sewer model (139) and reaches the material through the base link, so that all
            // gravity link kinds share one set of values.
            IAlternativeRecordDataReader sewerReader = this.GetDomainElementDataReader(
                AlternativeType.PhysicalAlternative, DomainElementType.GravityLinkElementManager, sewerFieldNames, sewerVarainceAlternativeID);
            
            this.AddDictionary("Physical_Material", sewerReader);
            this.AddDictionary("Physical_ManningsN", sewerReader);
            this.AddDictionary("Physical_HazenWilliamsC", sewerReader);
            this.AddDictionary("Physical_KuttersN", sewerReader);
            // Only the Darcy-Weisbach value carries a length unit; the material and the other
            // roughness values are registered without conversion.
            this.AddDictionary("Physical_DarcyWeisbachE", sewerReader, this.Units.LinearUnit);
        }
    }
}
