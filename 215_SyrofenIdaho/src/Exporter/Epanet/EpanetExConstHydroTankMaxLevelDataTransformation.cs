/*
 * Behaves exactly like the constant-area minimum-level transformation; which tank level is read in
 * level mode depends only on the bound field's name, checked in the shared base.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExConstHydroTankMaxLevelDataTransformation : EpanetExConstHydroTankMinLevelDataTransformation
	{
		public EpanetExConstHydroTankMaxLevelDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			:base(field, fieldAttributes, dataExchange)
		{
		}
	}
}
