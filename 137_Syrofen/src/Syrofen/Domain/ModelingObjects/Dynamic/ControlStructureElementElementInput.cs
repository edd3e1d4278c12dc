/*
 * Returns, per int id, a conduit control structure list count from one dictionary that Initialize
 * stores by reference, falling back to 0 when the id is absent or its value is null.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ControlStructureElementElementInput
	{
		public ControlStructureElementElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		public int ConduitControlStructureListCount(int id)
		{
			#region User Code (2)
			// The stored value must be a boxed int for the unboxing cast to succeed; before
			// Initialize the field is null and the Contains call throws NullReferenceException.
			if (ConduitControlStructureListCounts.Contains(id) && ConduitControlStructureListCounts[id] != null)
				return (int)ConduitControlStructureListCounts[id];
			return 0;
			#endregion // User Code (2)
		}

		public void Initialize(System.Collections.IDictionary conduitcontrolstructurelistcount)
		{
			#region User Code (3)
			conduitcontrolstructurelistcounts=conduitcontrolstructurelistcount;
			#endregion // User Code (3)
		}

		#region Private Properties
		private System.Collections.IDictionary ConduitControlStructureListCounts
		{
			#region User Code (4)
			get { return conduitcontrolstructurelistcounts; }
			#endregion // User Code (4)
		}
		#endregion // Private Properties
		#region Private Fields
		private System.Collections.IDictionary conduitcontrolstructurelistcounts;
		#endregion // Private Fields
	}
}
