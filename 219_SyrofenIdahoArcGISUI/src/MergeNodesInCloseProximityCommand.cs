/*
 * COM-visible merge command that takes all its merging from MergeNodesInCloseProximityCommandBase
 * and only narrows which element types enable it.
 */
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("45E46CBE-C213-40c4-971C-4FF38FD8B0DE")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.MergeNodesInCloseProximityCommand")]
	[ComVisible(true)]
	public class MergeNodesInCloseProximityCommand : MergeNodesInCloseProximityCommandBase
	{
		public MergeNodesInCloseProximityCommand() : base() { }

		/// <summary>
		/// Casts the id to DomainElementType and returns true only for BaseIdahoNodeElementManager;
		/// any other id, including one with no named member, gives false.
		/// </summary>
		protected override bool EnableForDomainElementType(int elementTypeId)
		{
			DomainElementType domainType = (DomainElementType)elementTypeId;
			if (domainType == DomainElementType.BaseIdahoNodeElementManager)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
