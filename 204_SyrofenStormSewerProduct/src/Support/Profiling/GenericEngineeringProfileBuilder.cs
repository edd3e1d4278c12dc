/*
 * Collects computed profile values for all valid elements into one flat point collection, for
 * either the hydraulic or the energy grade line. Both public getters pass their field type to
 * GetComputedValuesImpl, which asks the base class for each element's values and appends them in
 * element order.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
	public class GenericEngineeringProfileBuilder : StormSewerProductEngineeringProfileBuilder
	{
		public GenericEngineeringProfileBuilder(IDomainProject domainProject, HmIDCollection elementIDs)
			: base(domainProject, elementIDs, -1, true)
		{
		}

		public GeometryPointCollection GetHGLs()
		{
			return GetComputedValuesImpl(ProfileFieldType.HydraulicGradeLine);
		}

		public GeometryPointCollection GetEGLs()
		{
			return GetComputedValuesImpl(ProfileFieldType.EnergyGradeLine);
		}

		protected override bool SupportsEGL
		{
			get { return true; }
		}

		protected GeometryPointCollection GetComputedValuesImpl(ProfileFieldType resultField)
		{
			HmIDCollection elementIds = ValidElementIDs;
			var allPoints = new GeometryPointCollection();
			// Scenario index 0 is fixed here, so only that scenario's values are read.
			int selectedScenarioIndex = 0;

			// With no valid elements the caller gets an empty collection rather than null.
			if (elementIds.Count == 0)
			{
				return allPoints;
			}

			for (int index = 0; index < elementIds.Count; index++)
			{
				var points = GetValues(resultField, elementIds[index], selectedScenarioIndex);

				allPoints.AddRange(points);
			}

			return allPoints;
		}
	}
}
