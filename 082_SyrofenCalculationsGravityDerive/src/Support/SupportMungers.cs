/*
 * DomainElementHelper is the base for element helpers. It holds the data set and a name-to-field
 * map; subclasses fill the map in InitializeFields through AddField and read it through GetValue.
 * GutterHelper adapts the link helper to gutter links. It takes the rise from gutter section data
 * and the bounding elevations from the ground elevations of its start and stop nodes.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using ObjectModel = Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.GravityDerived.Support
{
	#region DomainElementHelper

	public abstract class DomainElementHelper
	{
		#region Fields (1) 

		private IDomainDataSet _dataSet;

		#endregion Fields 

		#region Constructors (1) 

		public DomainElementHelper(IDomainDataSet dataSet)
		{
			_dataSet = dataSet;
		}

		#endregion Constructors 

		#region Abstract Methods (1) 

		protected abstract void InitializeFields();

		#endregion Abstract Methods 

		#region Properties (1) 

		protected IDomainDataSet DataSet
		{
			get { return _dataSet; }
		}

		#endregion Properties 

		#region Fields - Implementation Detail (1) 

		/// <summary>
		/// Keys are field names; Dictionary.Add rejects a name added twice, and GetField throws
		/// KeyNotFoundException for a name never added.
		/// </summary>
		private Dictionary<string, IAlternativeField> _FieldsMap = new Dictionary<string, IAlternativeField>();

		#endregion Fields - Implementation Detail 

		#region Methods (4) 

		protected IAlternativeField GetField(string fieldName)
		{
			return _FieldsMap[fieldName];
		}

		protected object GetValue(int elementID, string fieldName, int altID)
		{
			IAlternativeField field = GetField(fieldName);
			// The active alternative is set on the stored field before every read, so one field
			// object serves any alternative and keeps the last one set.
			field.ActiveAlternativeID = altID;

			return field.GetValue(elementID);
		}

		protected object GetValue(int elementID, string fieldName, SupportElementType supportElementTypeID)
		{
			// Support element fields are fetched from the field manager on each call and are not
			// kept in the map.
			return _dataSet.FieldManager.SupportElementField(fieldName, (int)supportElementTypeID).GetValue(elementID);
		}

		protected void AddField(string fieldName, AlternativeType altType, DomainElementType domType)
		{
			IAlternativeField field = (IAlternativeField)_dataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);

			// Edit fields of referenced data type are wrapped in a DomainReferenceField before
			// being stored, so reads go through the wrapper.
			if (field is IEditField
				&& field.FieldDataType == FieldDataType.Referenced)
			{
				field = new ObjectModel.DomainReferenceField(field as IEditField);
			}

			_FieldsMap.Add(fieldName, field);
		}

		#endregion Methods 
	}

	#endregion DomainElementHelper

	#region GutterHelper

	public class GutterHelper : LinkHelper
	{
		private CatchbasinHelper _catchBasinHelper;

		public GutterHelper(IDomainDataSet dataSet)
			: base(dataSet)
		{
            _catchBasinHelper = new CatchbasinHelper(dataSet);
		}

		public override double GetLinkRise(int elementID, int physID, int scenarioID)
		{
			// A new loader factory is built on each call for the given scenario, and that
			// element's gutter depth is returned as the rise.
			GutterSectionDataLoaderFactory factory = new GutterSectionDataLoaderFactory(
				 this.DataSet, scenarioID);

			return factory.GutterSectionDataLoader.GetElement(elementID).GutterDepth;
		}

		public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
		{
			return double.NaN;
		}

		protected override void InitializeFields()
		{
			base.InitializeFields();
		}

		protected override void GetBoundingInverts(int elementID, int physID, int topologyID, out double startInvert, out double stopInvert)
		{
			// Each gutter end uses the ground elevation of its bounding node, not the node's
			// invert, and the node helper is chosen from the node's element type. A link with no
			// start or stop node yields 0.0 for that end.
			object startNode = GetValue(elementID, "HMITopologyStartNodeID", topologyID);

			// Bulletproofing, possible initial state for a link.
			if (startNode != null)
			{
				int startNodeID = (int)startNode;
				NodeHelper helper = this.GetNodeHelper((DomainElementType)this.DataSet.DomainElementTypeID(startNodeID));
				startInvert = helper.GetGroundElevation(startNodeID, physID);
			}
			else
				startInvert = 0.0;

			object stopNode = GetValue(elementID, "HMITopologyStopNodeID", topologyID);

			// Bulleting proof against invalid pieces of data.
			if (stopNode != null)
			{
				int stopNodeID = (int)stopNode;
				NodeHelper helper = this.GetNodeHelper((DomainElementType)this.DataSet.DomainElementTypeID(stopNodeID));
				stopInvert = helper.GetGroundElevation(stopNodeID, physID);
			}
			else
				stopInvert = 0.0;
		}

		protected override DomainElementType LinkType
		{
			get { return DomainElementType.GutterLinkElementManager; }
		}


        private CatchbasinHelper CatchbasinHelper
        {
            get { return _catchBasinHelper; }
        }
	}

	#endregion GutterHelper
}
