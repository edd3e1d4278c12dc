using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Represents a "Control Structure Element Manager".
	/// </summary>
	public class ControlStructureElementElementManager : SupportElementManagerBase
	{
		
		#region Construction
		public ControlStructureElementElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) :
			base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();	
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Return the values of a specific field in a dictionary.
		/// </summary>
		public IDictionary ConduitControlStructureListCounts()
		{
			return ConduitControlStructureListCountField.GetValues();
		}

		#endregion
		#region Instance Data
		/// <summary>
		/// The count field has no setter and is not cast to IEditField, because it is read-only.
		/// </summary>
		private IField conduitcontrolstructurelistcountfield = null;
		private IEditField conduitcontrolstructurelistfield = null;

		/// <summary>
		/// Property for managing the IField for the "ConduitControlStructureListCount" field.
		/// </summary>
		public IField ConduitControlStructureListCountField {
			get {
				if (conduitcontrolstructurelistcountfield == null)
					conduitcontrolstructurelistcountfield = SupportElementField("ConduitControlStructureListCount");
				return conduitcontrolstructurelistcountfield;
			}
		}
		/// <summary>
		/// Property for managing the IEditField for the "ConduitControlStructureList" field.
		/// </summary>
		public IEditField ConduitControlStructureListField {
			get {
				if (conduitcontrolstructurelistfield == null)
					conduitcontrolstructurelistfield = (IEditField)SupportElementField("ConduitControlStructureList");
				return conduitcontrolstructurelistfield;
			}
			set { conduitcontrolstructurelistfield = value; }
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Builds the element object for an id and passes it this manager's data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new ControlStructureElementElement(aid, this, SupportElementManagerDataBroker);
		}
		private void AssignFields()
		{
		}
		#endregion
	}
}
