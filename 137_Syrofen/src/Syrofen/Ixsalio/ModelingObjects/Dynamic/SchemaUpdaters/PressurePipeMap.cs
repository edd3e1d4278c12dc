/*
 * Builds the schema-update map for pressure pipes. It keeps a second data set from construction
 * and hands it to a non-cached alternator for the physical alternative. Single-label calls copy a
 * field under its own label. Two-label calls pair a pressure-pipe-specific label with a generic
 * link label. These are the same pairs that the pressure pipe string map lists.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
	public class PressurePipeMap : DomainElementMap
	{
        /// <summary>
        /// Stored once at construction and read only when the alternator is built.
        /// </summary>
        IDomainDataSet _PreNanjingDataSet;
        #region Constructor

        public PressurePipeMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base((int)DomainElementType.PressurePipeElementManager, (int)DomainElementType.PressurePipeElementManager, dataSetType, progressIndicator)
		{
            _PreNanjingDataSet = preNanjingDataSet;
		}

		#endregion // Constructor

		#region Overrides

		protected override void InitializeAlternators()
		{
            // Unlike the junction map, this uses the non-cached alternator variant and passes it
            // the separate data set.
            DynamicAlternator alternator = new DynamicAlternatorNonCached(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Pressure Pipe Physical", _PreNanjingDataSet );

			// The length and invert-option flags keep their labels on both sides.
			alternator.AddFieldMap("Physical_IsUserDefinedLength");
			alternator.AddFieldMap("Physical_UserDefinedLength");
			alternator.AddFieldMap("Physical_SetInvertToUpstream");
			alternator.AddFieldMap("Physical_SetInvertToDownstream");
			// The invert, roughness and diameter fields change label. Editing one side of a pair
			// here should match the corresponding entry in PressurePipeSchemaStringMap.
			alternator.AddFieldMap("Physical_LinkUpstreamInvert", "Physical_UpstreamInvert");
			alternator.AddFieldMap("Physical_LinkDownstreamInvert", "Physical_DownstreamInvert");
			alternator.AddFieldMap("Physical_PressurePipeDarcyWeisbachE", "Physical_DarcyWeisbachE");
			alternator.AddFieldMap("Physical_PressurePipeKuttersN", "Physical_KuttersN");
			alternator.AddFieldMap("Physical_PressurePipeManningsN", "Physical_ManningsN");
			alternator.AddFieldMap("Physical_PressurePipeHazenWilliamsC", "Physical_HazenWilliamsC");
			alternator.AddFieldMap("Physical_PressurePipeDiameter", "Physical_PipeDiameter");
			// Only this one alternator is added, so every mapped field belongs to the physical
			// alternative.
			Alternators.Add(alternator);
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

		#endregion // Overrides
	}
}
