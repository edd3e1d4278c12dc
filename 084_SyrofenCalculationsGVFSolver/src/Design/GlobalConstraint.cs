/*
 * Groups the global conduit, node and inlet constraint sets into one object. Each property creates
 * its set on first access and then keeps returning that same instance, so callers never receive
 * null and edits made through a property persist on this object.
 */
namespace Syrofen.Calculations.GVFSolver.Design
{
	public class GlobalConstraint
	{
		private ConduitGlobalConstraint conduitGlobalConstraint;
		private NodeGlobalConstraint nodeGlobalConstraint;
		private InletGlobalConstraint inletGlobalConstraint;

		public GlobalConstraint()
		{
		}

		#region Public Properties
		public ConduitGlobalConstraint ConduitGlobalConstraint
		{
			get
			{
				if (conduitGlobalConstraint == null)
				{
					conduitGlobalConstraint = new ConduitGlobalConstraint();
				}
				return conduitGlobalConstraint;
			}
		}

		public NodeGlobalConstraint NodeGlobalConstraint
		{
			get
			{
				if (nodeGlobalConstraint == null)
				{
					nodeGlobalConstraint = new NodeGlobalConstraint();
				}
				return nodeGlobalConstraint;
			}
		}

		public InletGlobalConstraint InletGlobalConstraint
		{
			get
			{
				if (inletGlobalConstraint == null)
				{
					inletGlobalConstraint = new InletGlobalConstraint();
				}
				return inletGlobalConstraint;
			}
		}
		#endregion
	}
}
