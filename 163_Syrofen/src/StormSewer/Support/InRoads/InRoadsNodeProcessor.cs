/*
 * Forms the node layer of the InRoads element processors. It names the base node element manager
 * as its element type and registers ground elevation, X and Y coordinates, rotation and geometry
 * fields under the physical and geometry alternatives. It also adds the headwall boundary result
 * field. The gravity node subclass overrides the element type and extends InitializeFields,
 * calling this version first.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Hw=Syrofen.StormSewer.Support.InRoads;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;


/** @addtogroup InRoadsr InRoads Specific Routines

@{
*/


namespace Syrofen.StormSewer.Support.InRoads
{
     public class  InRoadsNodeProcessor : InRoadsElementProcessor
	{
		public  InRoadsNodeProcessor(IDomainDataSet  dataSet, InRoadsUnits units)
			: base(dataSet,  units)
		{
		}

		/// <summary>
		/// Callers get NaN for every element id unless a subclass overrides this method.
		/// </summary>
		public virtual double GetInvertValue(int elementID)
		{
			return double.NaN;
		}

		override protected int  DomainElementRefType()
		{
			return (int)DomainElementType.BaseNodeElementManager; //20;
		}

		override protected void  InitializeFields( bool useUdx)
		{

			// The element-level fields are set up first, and the node fields are added after them.
			base.InitializeFields(useUdx);

			//add alternative
			int alternativeId = GetAlternativeId(AlternativeType.PhysicalAlternative); //4

			AddAlternativeField("Physical_GroundElevation",AlternativeType.PhysicalAlternative ,DomainElementType.GravityNodeElementManager, alternativeId,Units.LengthUnit); //204

			// add alternative
			int alternativeId2 = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative); // 1;
			// The coordinate and geometry fields take the length unit, while rotation is added
			// without one.
			AddAlternativeField("HMIGeometryXCoordinate",AlternativeType.HmiDataSetGeometryAlternative ,DomainElementType.BaseNodeElementManager, alternativeId2, Units.LengthUnit);
			AddAlternativeField("HMIGeometryYCoordinate",AlternativeType.HmiDataSetGeometryAlternative ,DomainElementType.BaseNodeElementManager, alternativeId2, Units.LengthUnit);
			AddAlternativeField("HmiDataSetGeometry_NodeRotation", AlternativeType.HmiDataSetGeometryAlternative,DomainElementType.BaseNodeElementManager, alternativeId2);
			// The outfall importer writes the node's point through this processor
			// (InRoadsOutletImporter.SetData), which did not take the field.
			AddAlternativeField("HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseNodeElementManager, alternativeId2, Units.LengthUnit);


			// add results
			AddResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults", "GravityDerivedEngine");


			// This flag is set only after every node field and the result field have been added.
			Initialized = true;
		}
	}
}


/*  @} */ //end of group InRoads
