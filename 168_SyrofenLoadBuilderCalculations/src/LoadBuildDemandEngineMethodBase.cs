using System.Runtime.InteropServices;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	/// Narrows RunImpl to demand results. A result of any other type is passed on as null.
	/// </summary>
	public abstract class LoadBuildDemandEngineMethodBase : LoadBuildEngineMethodBase
	{
		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract bool Run ( LoadBuildDemandResult pResult );

		public LoadBuildDemandEngineMethodBase()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected override bool RunImpl ( LoadBuildResult pResult )
		{
			LoadBuildDemandResult pDemandResult = pResult as LoadBuildDemandResult;
			return Run ( pDemandResult );
		
		}
	}
}
