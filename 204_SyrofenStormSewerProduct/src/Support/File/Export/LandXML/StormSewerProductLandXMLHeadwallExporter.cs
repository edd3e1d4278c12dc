/*
 * Writes one headwall into its LandXML structure element after the node base data is loaded. The
 * structure type is set to Outlet only when the headwall's boundary type is an outlet or a pond
 * outlet. Ground and invert elevations become the rim and sump, and the inlet coefficient label is
 * written as the headwall description. All values come from the headwall loader for the current
 * element ID.
 */
using System.Collections.Generic;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.NetworkBuilder;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// This class will write out a network element for headwalls. 
	/// </summary>
	public class StormSewerProductLandXMLHeadwallExporter : LandXmlNodeExporter
	{
		/// <summary>
		/// Supplies physical values, the boundary type and the culvert inlet coefficient labels; it
		/// is set once in the constructor.
		/// </summary>
		private HeadwallDataLoader _HeadwallLoader;
		
		#region Construction	
		
        public StormSewerProductLandXMLHeadwallExporter(IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
            NodeDataLoader nodeLoader,
			HeadwallDataLoader headwallDataLoader,
            PipeNetworkManager manager,
			string calcEngine)
			: base(DomainElementType.Headwall, dataSet, listUserNotification, hasResults, nodeLoader, manager, calcEngine)
		{
			_HeadwallLoader = headwallDataLoader;
		}	
		#endregion
        protected override void LoadData()
        {
            base.LoadData();
            SetStructType();

            double groundElevation = (double)_HeadwallLoader.GetValue(
                "Physical_GroundElevation", CurrentID);

            LandXmlDomElement.SetValue(
                "elevRim", groundElevation);

            double invert = (double)_HeadwallLoader.GetValue(
                "Physical_InvertElevation", CurrentID);

            LandXmlDomElement.SetValue(
                "elevSump", invert);

            SetCoefficientData();
            
        }

        private void SetCoefficientData()
        {
            // The coefficient ID can be null, so it is read as a nullable int before any lookup.
            int? coefficientID = (int?)_HeadwallLoader.GetValue(
                "Physical_InletDescription", CurrentID);

            // This label is kept when the ID is null or names no culvert inlet coefficient support
            // element, so a description is written in every case.
            string label = "(UNDEFINED)";

            if (coefficientID.HasValue && 
                _HeadwallLoader.SupportElementExists(SupportElementType.CulvertInletCoefficients, coefficientID.Value))
            {
                label = (string)_HeadwallLoader.CulvertInletLabelField.GetValue(coefficientID.Value);
            }

            LandXmlDomElement.SetValue("headwalldescription", label);
        }

        private void SetStructType()
        {
            HeadwallNetworkConnectionType boundaryType =
                _HeadwallLoader.GetBoundaryType(CurrentID);
            // Both outlet kinds map to the Outlet structure type. Any other boundary type leaves
            // the structure type as the base loading left it.
            switch (boundaryType)
            {
                case HeadwallNetworkConnectionType.Outlet:
                    LandXmlDomElement.SetValue(
                        "StructType",
                        StructLandXmlElement.StructType.Outlet);
                    break;
                case HeadwallNetworkConnectionType.PondOutlet:
                    LandXmlDomElement.SetValue(
                        "StructType",
                        StructLandXmlElement.StructType.Outlet);
                    break;
                default:
                    break;
            }
        }
    }
}
