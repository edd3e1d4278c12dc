/*
 * Treats a given set of pump IDs as decision pumps. These pumps are not loaded as VSPs and are
 * refused as controlled elements, while every other ID passes both checks. Feature tracking does
 * nothing here.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Calculations.Support;

using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class SchedulerDomainEngineAdapterImpl : IdahoDomainEngineAdapterImpl
	{
		public SchedulerDomainEngineAdapterImpl(HmIDCollection decisionPumpIDs)
		{
			// The Hashtable serves as a set, with pump IDs as keys and null values. The Contains
			// check skips duplicate IDs, which Hashtable.Add would reject with an exception.
			m_decisionPumpIDs = new Hashtable(decisionPumpIDs.Count);
			for(int i = 0; i < decisionPumpIDs.Count; i++)
			{
				if (!m_decisionPumpIDs.Contains(decisionPumpIDs[i]))
				 m_decisionPumpIDs.Add(decisionPumpIDs[i], null);
			}

		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool GetShouldLoadPumpAsVSP(int pumpID)
		{
			return !m_decisionPumpIDs.Contains(pumpID);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool GetIsControlledElementValidForLoadContext(int controlledElementID)
		{
			return !m_decisionPumpIDs.Contains(controlledElementID);
		}

		protected override void StartFeatureTracking()
		{
		}

		protected override void EndFeatureTracking()
		{
		}

		private Hashtable m_decisionPumpIDs;
	}
}
