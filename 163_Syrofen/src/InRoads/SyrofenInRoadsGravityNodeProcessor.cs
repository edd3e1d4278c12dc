/*
 * Extends the node processor for gravity nodes. It reports the gravity node element manager as its
 * element type. After the base node fields are in place, it adds invert elevation, structure type
 * and size, a bolted flag, and headloss method and absolute headloss fields under the physical and
 * headloss alternatives.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Hw = Syrofen.StormSewer.Support.InRoads;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Network;

/** @addtogroup InRoads InRoads

@{
*/

namespace Syrofen.InRoads
{
	public class SyrofenInRoadsGravityNodeProcessor : Syrofen.StormSewer.Support.InRoads.InRoadsNodeProcessor
	{
		#region Constructors

		public SyrofenInRoadsGravityNodeProcessor(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
			: base(dataSet, units)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Overrides the base node type so this processor is tied to gravity nodes.
		/// </summary>
		protected override int DomainElementRefType()
		{
			return (int)DomainElementType.GravityNodeElementManager;//204;
		}

		protected override void InitializeFields( bool useUdx)
		{
			// Calling the base first registers ground elevation, coordinates, rotation, geometry
			// and the headwall result field before any gravity-specific field is added.
			base.InitializeFields(useUdx);

			//add alternatives
			int alternativeId = GetAlternativeId(AlternativeType.PhysicalAlternative); //4
			AddAlternativeField("Physical_InvertElevation",AlternativeType.PhysicalAlternative ,DomainElementType.GravityNodeElementManager, alternativeId, Units.LengthUnit); //204

			// Structure type and its dimensions use the gravity structure element type, not the
			// node type, but share the physical alternative id looked up above.
			AddAlternativeField("GravityStructureType", AlternativeType.PhysicalAlternative, DomainElementType.GravityStructureElementManager, alternativeId);
			AddAlternativeField("CircularStructureType_Diameter",AlternativeType.PhysicalAlternative , DomainElementType.GravityStructureElementManager, alternativeId, Units.LengthUnit);
			AddAlternativeField("BoxStructureType_Length",AlternativeType.PhysicalAlternative ,DomainElementType.GravityStructureElementManager, alternativeId, Units.LengthUnit);
			AddAlternativeField("BoxStructureType_Width",AlternativeType.PhysicalAlternative ,DomainElementType.GravityStructureElementManager, alternativeId, Units.LengthUnit);
			// The bolted flag is added without a unit; only elevations and dimensions get the
			// length unit.
			AddAlternativeField("Physical_IsBolted",AlternativeType.PhysicalAlternative ,DomainElementType.TypeBool, alternativeId);

			// Headloss
			int alternativeId3 = GetAlternativeId(AlternativeType.HeadlossAlternative); //40

			// Both headloss fields reuse the headloss alternative id, and only the absolute
			// headloss value takes the length unit.
			AddAlternativeField("HeadlossMethod", AlternativeType.HeadlossAlternative, DomainElementType.MinorHeadlossAbsolute, alternativeId3);
			AddAlternativeField("AbsoluteType_AbsoluteHeadloss",AlternativeType.HeadlossAlternative ,DomainElementType.MinorHeadlossAbsolute, alternativeId3, Units.LengthUnit);
			// The base call has already set this flag, so it is set again once the gravity fields
			// are added.
			Initialized = true;
		}

		#endregion
	}

}


/*  @} */ //end of group InRoads
