/*
 * Looks up a pump curve type by id in a dictionary supplied through Initialize. Initialize must
 * run first, because the lookup dereferences that dictionary. Ids that are missing or that map to
 * null yield OfflineVolumeFlowType.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveElementInput
	{
		private IDictionary pumpcurvetypes = null;

		public PumpCurveElementInput()

		{
		}

		public void Initialize(IDictionary pumpcurvetype)
		{
			pumpcurvetypes = pumpcurvetype;
		}

		public PumpCurveTypeEnum PumpCurveType(int id)
		{
			if (PumpCurveTypes.Contains(id) && !(PumpCurveTypes[id] == null))
			{
				return (PumpCurveTypeEnum) PumpCurveTypes[id];
			}
			else
			{
				return PumpCurveTypeEnum.OfflineVolumeFlowType;
			}
		}

		private IDictionary PumpCurveTypes
		{
			get
			{
				return pumpcurvetypes;
			}
		}
	}
}
