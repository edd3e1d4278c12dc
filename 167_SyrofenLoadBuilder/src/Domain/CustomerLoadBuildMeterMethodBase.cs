/*
 * Adds customer-specific state to meter-based load build methods: the customer node layer and ID
 * field names, a flag limiting processing to unassigned customers, and a count of unprocessed
 * customers. Only the flag is added to the base settings dictionary, and flow results use one
 * fixed unit.
 */
#region Using Directives

using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using System.Globalization;

#endregion

namespace Syrofen.LoadBuilder.Domain
{
	public abstract class CustomerLoadBuildMeterMethodBase : LoadBuildMeterMethodBase
	{
		public CustomerLoadBuildMeterMethodBase(int id, IElementListManager manager) : base (id , manager){}

		#region Persistence
		public override IDictionary<string,string>  GetLoadBuilderSettings()
		{
			// Starts from the base settings and adds the flag as "True" or "False" through the
			// invariant culture. IDictionary.Add throws if the base dictionary already holds this
			// key.
			IDictionary<string,string>  methodSettings  =  base.GetLoadBuilderSettings();

			methodSettings.Add("ProcessUnassignedCustomerOnly", this.ProcessUnassignedCustomerOnly.ToString(CultureInfo.InvariantCulture));

			return methodSettings;
		}
		#endregion

		#region Properties

		public string CustomerNodeLayerField
		{
			get { return m_strCustomerNodeLayerField; }
			set { m_strCustomerNodeLayerField = value; }
		}

		public string CustomerNodeIDField
		{
			get { return m_strCustomerNodeIDField; }
			set { m_strCustomerNodeIDField = value; }
		}

		public bool ProcessUnassignedCustomerOnly
		{
			get { return m_processUnassignedCustomerOnly; }
			set { m_processUnassignedCustomerOnly = value; }
		}

		/// <summary>
		/// This is plain storage; nothing here sets or updates the count.
		/// </summary>
		public int UnprocessedCustomerCount
		{
			get { return m_unprocessedCustomerCount; }
			set { m_unprocessedCustomerCount = value; }
		}

		#endregion
		#region Implementation of LoadBuildMethodBase
		public override UnitConversionManager.UnitIndex FlowResultUnit
		{
			// A fixed unit index that does not depend on any field of the instance; subclasses
			// report it unless they override it.
			get { return (UnitConversionManager.UnitIndex)76; }
		}

		#endregion

		#region Private Member Variables

		private string m_strCustomerNodeLayerField;

		private string m_strCustomerNodeIDField;

		private bool m_processUnassignedCustomerOnly;

		private int m_unprocessedCustomerCount;
		#endregion
	}
}
