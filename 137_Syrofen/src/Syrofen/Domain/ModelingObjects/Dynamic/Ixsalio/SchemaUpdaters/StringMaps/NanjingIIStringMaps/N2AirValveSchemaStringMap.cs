/*
 * Renames air valve result fields in a schema update. Each Add pairs an old field name with its
 * new name and the group that prefixes the new name.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
	public class N2AirValveSchemaStringMap : DomainElementSchemaStringMap
	{
		public override int DomElementType
		{
			get { return (int)DomainElementType.AirValveElementManager; }
		}
		protected override void InitializeMap()
		{
            Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", true);
            // The calculated hydraulic grade moves from a pressure-system node group to the basic
            // hydraulic grade group.
            Add("PressureSystemNodeResults_CalculatedHydraulicGrade", "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults", true);
        }
	}
}
