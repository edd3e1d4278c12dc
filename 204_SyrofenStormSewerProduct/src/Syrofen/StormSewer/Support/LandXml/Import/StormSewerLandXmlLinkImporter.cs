/*
 * Provides the shared import flow that turns LandXML pipes into link elements, and subclasses
 * supply the shape, element type and field names. A pipe is valid only when both its refStart and
 * refEnd resolve to nodes that the node importer has already imported under the same networkname,
 * so nodes must be imported first. SetData records a LinkData for the element's ID, tags the
 * element with its network, and writes topology, geometry, length, inverts, Manning's n and
 * material. It then lets the subclass add shape data and replace the geometry from a point list.
 * Material labels not found in any material library are added to the last library when that
 * library is editable, and GetLinkData later returns the recorded LinkData by network and link
 * label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.LandXML.Import;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
	public abstract class StormSewerLandXmlLinkImporter : StormSewerLandXmlDomainElementImporter
	{
		#region Constructors
		/// <summary>
		/// The material library labels are loaded once here. Materials that TestMaterial adds later
		/// are appended to the same list.
		/// </summary>
		public StormSewerLandXmlLinkImporter(
			IDomainDataSet dataSet,
			List<IUserNotification> notificationList,
			StormSewerLandXmlNodeImporter nodeImporter,
			HmiProductBeta productBeta)
			: base(dataSet, notificationList)
		{
			m_NodeImporter = nodeImporter;
			InitializeMaterialsList(productBeta);
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// These units say how the values read into these fields are expressed, and SetData
		/// converts the LinkData copies from them to feet.
		/// </summary>
		protected override void EstablishUnits()
		{
			SetUnit("Physical_UpstreamInvert", Units.ElevationUnit);
			SetUnit("Physical_DownstreamInvert", Units.ElevationUnit);
			SetUnit("Physical_UserDefinedLength", Units.LinearUnit);
		}

		/// <summary>
		/// The scaled length field is fetched directly rather than registered with AddField,
		/// because it is only read. SetData reads it after the topology and geometry have been
		/// written.
		/// </summary>
		protected override void InitializeFields()
		{
			base.InitializeFields();

			int fieldTypeAltTopo = GetAlternativeID(AlternativeType.HMIDataSetTopologyAlternative);
			int fieldTypeAltGeom = GetAlternativeID(AlternativeType.HmiDataSetGeometryAlternative);
			int fieldTypeAltMetadata = GetAlternativeID(AlternativeType.HMIUserDefinedExtensionsAlternative);
			int fieldTypeAltPhys = GetAlternativeID(AlternativeType.PhysicalAlternative);

			// Fields ------------------------------------
			// Topology
			_ScaledLengthField = this.DomainDataSet.FieldManager.DomainElementField(
				"HMIGeometryScaledLength",
				(int)AlternativeType.HmiDataSetGeometryAlternative,
				(int)DomainElementType.ConduitElementManager);

			AddField(
				"HMITopologyStartNodeID",
				DomainElementType.ConduitElementManager,
				AlternativeType.HMIDataSetTopologyAlternative,
				fieldTypeAltTopo);

			AddField(
				"HMITopologyStopNodeID",
				DomainElementType.ConduitElementManager,
				AlternativeType.HMIDataSetTopologyAlternative,
				fieldTypeAltTopo);

			AddField(
				"HMIGeometry",
				DomainElementType.ConduitElementManager,
				AlternativeType.HmiDataSetGeometryAlternative,
				fieldTypeAltGeom);

			#region Physical Parameters
			AddField(
				"Physical_UserDefinedLength",
				DomainElementType.ConduitElementManager,
				AlternativeType.PhysicalAlternative,
				fieldTypeAltPhys);

			AddField(
				"Physical_IsUserDefinedLength",
				DomainElementType.ConduitElementManager,
				AlternativeType.PhysicalAlternative,
				fieldTypeAltPhys);
			#endregion

			#region Element Metadata
			AddField(
				"LandXML_PipeNetwork",
				DomainElementType.ConduitElementManager,
				AlternativeType.HMIUserDefinedExtensionsAlternative,
				fieldTypeAltMetadata);
			#endregion

		}

		/// <summary>
		/// A node ID of -1 means no node with that label was imported for the network. The start
		/// end is checked first, so a pipe with both ends missing raises a single warning, about
		/// the start only.
		/// </summary>
		protected override bool IsValid()
		{
			//are the nodes defined?
			string upstreamNodeId = (string)LandXmlElement.GetValue("refStart");
			string downstreamNodeId = (string)LandXmlElement.GetValue("refEnd");
			string network = (string)LandXmlElement.GetValue("networkname");

			int upstreamNode = m_NodeImporter.GetElementID(network, upstreamNodeId);
			int downstreamNode = m_NodeImporter.GetElementID(network, downstreamNodeId);


			if (upstreamNode == -1)
			{
				CreateUserNotification(
					-1,
					NotificationLevel.Warning,
					-1,
					MessageKeys.LANDXMLInvalidNodeReference.ToString(),
					string.Empty,
					LandXmlElement.Label,
					"start",
					upstreamNodeId);
				return false;
			}

			if (downstreamNode == -1)
			{
				CreateUserNotification(
					-1,
					NotificationLevel.Warning,
					-1,
					MessageKeys.LANDXMLInvalidNodeReference.ToString(),
					string.Empty,
					LandXmlElement.Label,
					"stop",
					downstreamNodeId);
				return false;
			}


			return true;
		}

		/// <summary>
		/// Returns null when ContainsElementID finds no entry for the network and label, for
		/// example when a pipe never got an element ID. Otherwise it maps the label to the element
		/// ID and the ID to the LinkData recorded in SetData.
		/// </summary>
		public LinkData GetLinkData(string networkLabel, string linkLabel)
		{
			if (ContainsElementID(networkLabel, linkLabel))
			{
                int id = this.NetworkMap[networkLabel][linkLabel];
				return _LinkDataMap[id];
			}
			return null;
		}
		/// <summary>
		/// A missing flag gives a null value, which is treated as false.
		/// </summary>
		protected bool IsLateral()
		{
			bool? IsLat = (bool?)LandXmlElement.GetValue("treatlinkaslateral");
			return IsLat.HasValue && IsLat.Value;
		}

		/// <summary>
		/// The LinkData is added to the map first and filled in as the fields are written.
		/// Dictionary.Add throws if the same element ID is imported twice.
		/// </summary>
		protected override void SetData()
		{
            //construct the link data
            _CurrentLinkData = new LinkData();
            _CurrentLinkData.ID = CurrentID;
            _LinkDataMap.Add(CurrentID, _CurrentLinkData);

            #region Source
            AlternativeFields["LandXML_PipeNetwork"].SetValue(CurrentID, NetworkElement.Label);
            #endregion  


			SetGeometryAndTopology();
			// This value is read only after SetGeometryAndTopology has written the topology and
			// geometry.
			_CurrentLinkData.ScaledLength = (double)_ScaledLengthField.GetValue(this.CurrentID);
			SetLengthData();



			#region Element Physical
			AlternativeFields["Physical_SetInvertToDownstream"].SetValue(CurrentID, false);
			AlternativeFields["Physical_SetInvertToUpstream"].SetValue(CurrentID, false);

			// The fields keep the values in the elevation unit, while LinkData holds feet. For
			// example, a metre elevation unit turns an invert of 10 into about 32.81 for LinkData.
			double upInvertFt = (double)SetValue("Physical_UpstreamInvert", "startInvert");
			double downInvertFt = (double)SetValue("Physical_DownstreamInvert", "stopInvert");

			Unit u = UnitConversionManager.Current.UnitAt(Units.ElevationUnit);
			_CurrentLinkData.StartInvert = Unit.Feet.ConvertFrom(upInvertFt, u);
			_CurrentLinkData.StopInvert = Unit.Feet.ConvertFrom(downInvertFt, u);


			// The unboxing cast expects a mannings value to be present. The values are written to
			// the fields the subclass names, and then TestMaterial may add the material to a
			// library.
			string mat = (string)LandXmlElement.GetValue("material");
			double manningsN = (double)LandXmlElement.GetValue("mannings");
			AlternativeFields[this.ManningsFieldLabel].SetValue(CurrentID, manningsN);
			AlternativeFields[this.MaterialFieldLabel].SetValue(CurrentID, mat);
			TestMaterial(mat, manningsN);

			// SetMXData runs last because a pntlist2d replaces the HMIGeometry written by
			// SetGeometryAndTopology.
			SetShapeData();
			SetMXData();

			#endregion
		}

        /// <summary>
        /// Builds the link as a straight line between the stored points of its two nodes, or as
        /// three points passing through the centre when hasCenter is true. Only the centre X and Y
        /// are converted from the linear unit to feet here. The node points are used as the node
        /// importer returns them.
        /// </summary>
        private void SetGeometryAndTopology()
        {
            string upstreamNodeId = (string)LandXmlElement.GetValue("refStart");
            string downstreamNodeId = (string)LandXmlElement.GetValue("refEnd");
            string network = (string)LandXmlElement.GetValue("networkname");

            int upstreamNode = m_NodeImporter.GetElementID(network, upstreamNodeId);
            int downstreamNode = m_NodeImporter.GetElementID(network, downstreamNodeId);

            AlternativeFields["HMITopologyStartNodeID"].SetValue(CurrentID, upstreamNode);
            AlternativeFields["HMITopologyStopNodeID"].SetValue(CurrentID, downstreamNode);

            GeometryPoint upPt = m_NodeImporter.GetPointFromID(upstreamNode);
            GeometryPoint downPt = m_NodeImporter.GetPointFromID(downstreamNode);

            GeometryPoint[] geomPoints;
            bool hasCenter = (bool)LandXmlElement.GetValue("hasCenter");
            if (hasCenter)
            {
                double cX = (double)LandXmlElement.GetValue("X");
                double cY = (double)LandXmlElement.GetValue("Y");

                Unit unit = UnitConversionManager.Current.UnitAt(Units.LinearUnit);
                cX = Unit.Feet.ConvertFrom(cX, unit);
                cY = Unit.Feet.ConvertFrom(cY, unit);
                GeometryPoint middlePoint = new GeometryPoint(cX, cY);
                geomPoints = new GeometryPoint[] { upPt, middlePoint, downPt };
            }
            else
            {
                geomPoints = new GeometryPoint[] { upPt, downPt };
            }

            AlternativeFields["HMIGeometry"].SetValue(CurrentID, geomPoints);

        }

		/// <summary>
		/// A length of 0 means the pipe has no user-defined length. Any other value is stored in
		/// the field as read and converted to feet for LinkData. For example, 100 in a metre linear
		/// unit gives about 328.08.
		/// </summary>
		private void SetLengthData()
		{
			double length = (double)LandXmlElement.GetValue("length");
            if (length != 0)
			{
                AlternativeFields["Physical_IsUserDefinedLength"].SetValue(CurrentID, true);
                AlternativeFields["Physical_UserDefinedLength"].SetValue(CurrentID, length);
                _CurrentLinkData.IsUserDefinedLength = true;

                Unit u = UnitConversionManager.Current.UnitAt(Units.LinearUnit);
                _CurrentLinkData.UserDefinedLength = Unit.Feet.ConvertFrom(length, u);
			}
			else
			{
				AlternativeFields["Physical_IsUserDefinedLength"].SetValue(CurrentID, false);
                _CurrentLinkData.IsUserDefinedLength = false;
			}

		}
		protected LinkData CurrentLinkData
		{
			get
			{
				return _CurrentLinkData;
			}
		}

		protected abstract string ManningsFieldLabel
		{
			get;
		}
		protected abstract string MaterialFieldLabel
		{
			get;
		}
		protected override DomainElementType BaseDomainElementType
		{
			get
			{
				return DomainElementType.BaseLinkElementManager;
			}
		}

		protected abstract void SetShapeData();

		/// <summary>
		/// The pntlist2d values are read in pairs, with y first and then x, so "10 20 30 40" gives
		/// the points (20,10) and (40,30). With an odd number of values the last one is dropped, so
		/// 5 values give 2 points. The numbers are parsed with the invariant culture, so a dot is
		/// the decimal separator whatever the locale.
		/// </summary>
		protected virtual void SetMXData()
		{
			//look for PntList2d to make the MX setup.
			if (LandXmlElement.GetValue("pntlist2d") != null)
			{
				string pointList = (string)LandXmlElement.GetValue("pntlist2d");
				if (pointList.Length > 0)
				{
					//split the array.
					string temp = pointList.Trim();
					string[] values = temp.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					int size = values.Length;


					//create a list of points.
					int count = size / 2;
					double x = 0;
					double y = 0;
					GeometryPoint[] geomPoints = new GeometryPoint[count];
					Unit u = UnitConversionManager.Current.UnitAt(Units.LinearUnit);
					int ptIndex = 0;
					for (int index = 0; index + 1 < size; index += 2)
					{
						y = Convert.ToDouble(values[index], CultureInfo.InvariantCulture);
						x = Convert.ToDouble(values[index + 1], CultureInfo.InvariantCulture);
						GeometryPoint pt = new GeometryPoint(
							Unit.Feet.ConvertFrom(x, u),
							Unit.Feet.ConvertFrom(y, u));
						geomPoints[ptIndex] = pt;
						ptIndex++;
					}

					AlternativeFields["HMIGeometry"].SetValue(CurrentID, geomPoints);
				}
			}
		}


		/// <summary>
		/// Initialize a list of all material types in the Material library.
		/// </summary>
		private void InitializeMaterialsList(HmiProductBeta productBeta)
		{
			m_currentProductBeta = productBeta;

			var matCollection = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibraries(
				"MaterialLibrary",
				productBeta);

			for (int index = 0; index < matCollection.Count; index++)
			{
				IEngineeringLibrary library = matCollection[index];
				IField field = library.EngineeringLibraryField("Label");

				m_MaterialLabelMaps.Add(
							 (HmIDToObjectHashtable)field.GetValues());
			}
		}
		/// <summary>
		/// Looks up the label in the availabile label fields. If no label is there, it add a new material to the last 
		/// material libary attached to the project.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="mannings"></param>
		private void TestMaterial(string label, double mannings)
		{
			bool hasMaterialLabel = false;

			//Material must be named. Exit the procedure if no material name is given
			if (label.Length == 0)
			{
				return;
			}

			//look for the material label in the list of materials
			for (int index = 0; index < m_MaterialLabelMaps.Count; index++)
			{
				if (m_MaterialLabelMaps[index].ContainsValue(label))
				{
					hasMaterialLabel = true;
					break;
				}
			}

			//no material label was found. We need to add one.
			if (!hasMaterialLabel)
			{
				var matCollection = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibraries(
													   "MaterialLibrary",
													   m_currentProductBeta);

				//if there is an available material library, we'll add the material to the library
				if (matCollection.Count > 0)
				{
					IEngineeringLibrary matLibrary = matCollection[matCollection.Count - 1];
					IEditField labelField = (IEditField)matLibrary.EngineeringLibraryField("Label");
					IEditField manningsField = (IEditField)matLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
					//only add an element to the collection if the collection is editable
					if (matLibrary.IsEditable)
					{
						int id = matLibrary.Add();
						labelField.SetValue(id, label);
						manningsField.SetValue(id, mannings);
						//commit the changes
						matLibrary.Commit();

						//make sure the new material label is added to the 
						//current list of material lables
						HmIDToObjectHashtable newMatLegend = new HmIDToObjectHashtable();
						newMatLegend.Add(id, label);
						m_MaterialLabelMaps.Add(newMatLegend);
					}
				}
			}

		}

        #endregion

        #region Private Fields
        
        private StormSewerLandXmlNodeImporter m_NodeImporter;

		/// <summary>
		/// This holds one map per library loaded in the constructor plus a one-entry map for each
		/// material added by TestMaterial.
		/// </summary>
		private IList<HmIDToObjectHashtable> m_MaterialLabelMaps = new List<HmIDToObjectHashtable>();
		private HmiProductBeta m_currentProductBeta;
		private LinkData _CurrentLinkData;
		private IField _ScaledLengthField;
		/// <summary>
		/// This maps each imported link's element ID to its LinkData, and SetData adds the entries.
		/// </summary>
		private Dictionary<int, LinkData> _LinkDataMap = new Dictionary<int, LinkData>();
        #endregion
	}
}
