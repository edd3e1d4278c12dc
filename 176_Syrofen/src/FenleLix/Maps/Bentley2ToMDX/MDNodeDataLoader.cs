/*
 * Base loader for nodes. GetNewElementImpl lets the subclass create the node, then fills ID,
 * label, consolidated injected inflow, geometry, invert and cover level, subclass data and
 * assigned catchments, in that order. InitializeFields registers geometry in feet and both
 * elevations in metres. CurrentNode holds the node being built and is shared by the helper steps;
 * each call replaces it.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using cUnitCon = Syrofen.Support.Units.UnitConversionManager;
using unitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public abstract class MDNodeDataLoader<T> : MDDomainElementDataLoader<T>
			where T : FenleLixNode
    {
        #region Fields
        private T _CurrentNode;
		#endregion

        #region Subclass Contract
        abstract protected T InitializeNewNode();
		#endregion

        #region Construction
        public MDNodeDataLoader(DomainElementType domType, MDDataLoaderFactory factory)
			: base(domType, factory)
		{}
        #endregion

        #region Subclass Contract overrides
        protected override void InitializeFields()
		{
			AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomType, unitIndex.Feet, "HMIGeometry");
			AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Meters, "Physical_InvertElevation");
			AddFieldToDataMap(AlternativeType.PhysicalAlternative, DomType, unitIndex.Meters, "Physical_GroundElevation");
        }

        protected override T GetNewElementImpl()
		{
			// The node must be stored first because every helper below writes through CurrentNode.
			_CurrentNode = InitializeNewNode();
			_CurrentNode.ID = CurrentID;
			_CurrentNode.Label = GetElementLabel();
			_CurrentNode.InjectedInflow = MDFactory.LoadConsolidator.GetConsolidatedLoadForNode(CurrentID);
			ApplyGeometryData();
			SetTopAndBottom();
			ApplyNodeData();
			ApplyCatchments();
			return _CurrentNode;
		}
        #endregion Subclass Contract overrides

        #region Internal Members
        virtual protected string GetElementLabel()
		{
			return Data.GetLabelForDomainElement(CurrentID);
		}
		
		private void ApplyCatchments()
		{
			CurrentNode.Catchments.AddRange(MDFactory.CatchmentConsolidator.FindAllCatchmentsAssignedToNode(CurrentID));
		}

		private void ApplyGeometryData()
		{
			var geom = (GeometryPoint)GetFieldValue(CurrentID, DomType, "HMIGeometry");
			// The geometry field was registered in feet, so the node is told that unit.
			CurrentNode.SetGeometryData(geom, Unit.Feet);
		}

		virtual protected void SetTopAndBottom()
		{
			// Both elevations come back in metres, the unit registered in InitializeFields.
			CurrentNode.Invert = (double)GetFieldValue(CurrentID, DomType, "Physical_InvertElevation");
			CurrentNode.CoverLevel = (double)GetFieldValue(CurrentID, DomType, "Physical_GroundElevation");
		}

		/// <summary>
		/// Empty hook; it runs after elevations are set and before catchments are added.
		/// </summary>
		virtual protected void ApplyNodeData()
		{}
		#endregion Internal Members
		
		#region Member properties
		protected T CurrentNode
		{
			get { return _CurrentNode; }
		}
		#endregion
	}
}
