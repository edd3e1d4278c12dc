using System;

using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	/// <summary>
	/// Arch culvert geometry. FullArea is a stored value and is not derived here from Rise, Span or
	/// the radii, so keep it consistent with them when they change.
	/// </summary>
	public class ArchCulvertStructure : CulvertStructureBase, IStructureCulvertArch
	{
		/// <summary>
		/// The form type and the culvert type are fixed by the constructor. The structure type is
		/// always Culvert through the base.
		/// </summary>
		public ArchCulvertStructure( int ownerId, int id, int counter )
			: base( DataType.FRMCULVERTARCH, ownerId, id, counter, H.CulvertType.Arch )
		{
		}

		/// <summary>
		/// Gets or sets the height of the FRMOTCLVAR to a double.
		/// </summary>
		/// <value>The height of the FRMOTCLVAR to a double.</value>
		public double Rise
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the width of the FRMOTCLVAR to a double.
		/// </summary>
		/// <value>The width of the FRMOTCLVAR to a double.</value>
		public double Span
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the flag indicating if the arch is pipe arch or structural arch.
		/// </summary>
		/// <value>The flag indicating if the arch is pipe arch or structural arch.</value>
		public bool IsPipeArch
		{
			// Selects between pipe-arch and structural-arch shapes for the same Rise and Span
			// values.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the full flow area of the FRMOTCLVAR to a double.
		/// </summary>
		/// <value>The full flow area of the FRMOTCLVAR to a double.</value>
		public double FullArea
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the distance from bottom of span to where radius of arch is removed for FRMCULVERTARCH
		/// </summary>
		public double BottomDistance
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the radius of the bottom curve to a double for FRMCULVERTARCH
		/// </summary>
		public double BottomRadius
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the radius of corner of FRMCULVERTARCH
		/// </summary>
		public double CornerRadius
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the radius of the FRMCULVERTARCH
		/// </summary>
		public double TopRadius
		{
			get;
			set;
		}
	}
}
