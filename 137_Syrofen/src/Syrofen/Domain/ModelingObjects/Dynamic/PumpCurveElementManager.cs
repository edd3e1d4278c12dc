/*
 * Manages pump curve support elements and gives access to five of their fields: depth-flow,
 * head-flow, curve type, volume-flow and VSD depth-flow. Each field property looks up its field by
 * name through SupportElementField on the first get and caches the result in a private member. A
 * setter can replace or clear the cache. AssignFields does nothing, so nothing is resolved at
 * construction. New elements are built by NewModelingElement as PumpCurveElement instances that
 * share this manager and the data broker.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Support = Syrofen.Support.Support;

	public class PumpCurveElementManager : SupportElementManagerBase
	{
		public PumpCurveElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}

		#region Private Member Variables

		/// <summary>
		/// These caches stay null until the matching property getter runs or a setter assigns them.
		/// </summary>
		private Support.IEditField depthflowcurvefield = null;
		private Support.IEditField headflowcurvefield = null;
		private Support.IEditField pumpcurvetypefield = null;
		private Support.IEditField volumeflowcurvefield = null;
		private Support.IEditField vsddepthflowcurvefield = null;


		private void AssignFields()
		{
			
		}

		#endregion

		/// <summary>
		/// Returns the values of the modeling field PumpCurveType.
		/// </summary>
		/// <returns>The values of the modeling field PumpCurveType.</returns>
		public System.Collections.IDictionary PumpCurveTypes()
		{
			// Reading PumpCurveTypeField here resolves and caches that field if it is not cached
			// yet.
			return PumpCurveTypeField.GetValues();
		}

		public Support.IEditField DepthFlowCurveField
		{
			get
			{
				// The cast throws InvalidCastException if the named field is not an IEditField. If
				// the lookup returns null, the cache stays null and the next get repeats the
				// lookup.
				if (depthflowcurvefield == null) depthflowcurvefield = (Support.IEditField)SupportElementField("DepthFlowCurve");
				return depthflowcurvefield;
			}
			set
			{
				// Assigning null clears the cache, so the next get looks the field up by name
				// again.
				depthflowcurvefield = value;
			}
		}

		public Support.IEditField HeadFlowCurveField
		{
			get
			{
				if (headflowcurvefield == null) headflowcurvefield = (Support.IEditField)SupportElementField("HeadFlowCurve");
				return headflowcurvefield;
			}
			set
			{
				headflowcurvefield = value;
			}
		}

		public Support.IEditField PumpCurveTypeField
		{
			get
			{
				if (pumpcurvetypefield == null) pumpcurvetypefield = (Support.IEditField)SupportElementField("PumpCurveType");
				return pumpcurvetypefield;
			}
			set
			{
				pumpcurvetypefield = value;
			}
		}

		public Support.IEditField VolumeFlowCurveField
		{
			get
			{
				if (volumeflowcurvefield == null) volumeflowcurvefield = (Support.IEditField)SupportElementField("VolumeFlowCurve");
				return volumeflowcurvefield;
			}
			set
			{
				volumeflowcurvefield = value;
			}
		}
		public Support.IEditField VSDDepthFlowCurveField
		{
			get
			{
				if (vsddepthflowcurvefield == null) vsddepthflowcurvefield = (Support.IEditField)SupportElementField("VSDDepthFlowCurve");
				return vsddepthflowcurvefield;
			}
			set
			{
				vsddepthflowcurvefield = value;
			}
		}

		protected override IModelingElement NewModelingElement(int aid)
		{
			// The new element receives the requested id together with this manager and the same
			// data broker the base was built with.
			return new PumpCurveElement(aid, this, SupportElementManagerDataBroker);
		}
	}
}
