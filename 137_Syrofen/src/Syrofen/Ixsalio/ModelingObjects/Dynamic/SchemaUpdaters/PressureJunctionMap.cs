/*
 * Builds the schema-update map for pressure junctions. The constructor passes the pressure
 * junction element type as both source and target to the node map base. The only override that
 * does work registers one physical-alternative alternator that carries the junction elevation
 * field.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class PressureJunctionMap : PressureSystemNodeMap
	{
		#region Constructor

		public PressureJunctionMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator)
			: base((int)DomainElementType.PressureJunctionElementManager, (int)DomainElementType.PressureJunctionElementManager, dataSetType, alternators, progressIndicator)
		{ }

		#endregion // Constructor

		#region Overrides

		protected override void InitializeAlternators()
		{
			// Source and target are both the physical alternative type, so the elevation is copied
			// within one alternative type rather than across types.
			var alternator = new DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Presssure Junction Physical");
			alternator.AddFieldMap("Physical_PressureJunctionElevation");
			Alternators.Add(alternator);
		}

		/// <summary>
		/// No field renames are registered for pressure junctions.
		/// </summary>
		protected override void InitializeFieldRenamers()
		{
		}

		/// <summary>
		/// No field maps outside the alternator are registered here either.
		/// </summary>
		protected override void InitializeFieldMaps()
		{
		}

		#endregion // Overrides
	}
}
