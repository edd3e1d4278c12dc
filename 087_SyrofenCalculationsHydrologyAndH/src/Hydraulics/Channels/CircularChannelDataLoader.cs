/*
 * Loads a circular channel. ReadDataImpl builds a CircularChannel, fills the common data through
 * the base loader, then reads the diameter through an extended field mapping along with the rating
 * table range. ValidateImpl reruns the same checks with the ids that mapping yields.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels {
	public class CircularChannelDataLoader : ChannelCrossSectionDataLoaderBase {
		/// <summary>
		/// This key for the diameter field must differ from the base keys 8, 9 and 10, because
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		private const int DIAMETER = 12;

		//Constructor
		public CircularChannelDataLoader(
				int ownerId,
				int id,
				IDomainDataSet domainDataSet,
				INumericalEngineInput engineInput,
				IDataLoaderCache dataLoaderCache)
				: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) {}

		#region Utility Subs

		protected override void ValidateImpl(bool isComputing) {
			IChannel channel = ReadData() as IChannel;

			//Circular channels can take non-normal conduit types (rough, lined) from either
			//a category C element or a conduit element, so the element type and active IDs are passed around.

			int elementTypeID = 0;
			int activeID = 0;
			int throwaway = 0;

			// Only the element-type and record ids are needed here, to attach warnings to the
			// manager and record the data was read from; baseActiveID is discarded.
			GetFieldMapping(out elementTypeID, out throwaway, out activeID);

			ValidateCommonData(channel, true, elementTypeID, activeID);

			ValidateRatingTableRange(channel);

			ValidateCriticalData(channel, elementTypeID, activeID);
		}

		#endregion

		protected override IHHElement ReadDataImpl(params object[] args) {
			CircularChannel channel = new CircularChannel(OwnerID, ID);

			((IEditLabeled)channel).Label = (string)LabelField.GetValue(ID);
			
			ReadCommonData(channel, true);

			int elementTypeID = 0;
			int baseActiveID = 0;
			int activeID = 0;

			// GetFieldMapping already ran inside ReadCommonData, but that dictionary stayed local,
			// so it is built again here; each call returns a new dictionary, so DIAMETER is never
			// added twice.
			IDictionary<int, IUnitizedField> fieldMapping = GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);

			channel.Diameter = fieldMapping[DIAMETER].GetDoubleValue(activeID);

			//Read spot elevations
			ReadSpotElevations(channel);

			if (!IsValidating) {
				ValidateCriticalData(channel, elementTypeID, activeID);
			}

			return channel;
		}

		protected override void ValidateCriticalData(IChannel channel, int elementTypeID, int activeID) {
			IChannelCircular channelCircular = channel as IChannelCircular;

			// A diameter of 0.00000001 or less, including zero and negative values, raises a
			// warning on the manager and record the diameter came from.
			if (channelCircular.Diameter <= 0.00000001) {
				AddUserNotification(
						elementTypeID,
						NotificationLevel.Warning,
						"ChannelDiameterInvalid",
						"PreCalculationSource",
						activeID,
						EngineInput.ActiveScenario);
			}
		}

		protected override IDictionary<int, IUnitizedField> GetFieldMapping(out int elementTypeID, out int baseActiveID,
				out int activeID) {
			IDictionary<int, IUnitizedField> fieldMapping = base.GetFieldMapping(out elementTypeID, out baseActiveID, out activeID);
			IDomainElementManager conduitManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			conduitManager.DomainElementField("ConduitType", FieldGroupDefinition.PhysicalFieldGroupName);

				// A catalog owner reads CatalogConduitDiameter from the referenced catalog record
				// and replaces the ids set by the base mapping; otherwise the owning conduit's own
				// ConduitDiameter is used.
				if (IsCatalogConduit()) {		//category C channel
						int catalogConduitID = GetCatalogConduitID(conduitManager, OwnerID);

						activeID = catalogConduitID;
						elementTypeID = (int)SupportElementType.CatalogConduitElementManager;
		
						ISupportElementManager constantRoughnessManager = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
						fieldMapping.Add(DIAMETER, constantRoughnessManager.SupportElementField("CatalogConduitDiameter") as IUnitizedField);
		
					} else {		//Conduit

						elementTypeID = (int)DomainElementType.ConduitElementManager;
						// The conduit branch uses OwnerID, the owning conduit, as the record to read the
						// diameter from.
						activeID = OwnerID;

						fieldMapping.Add(DIAMETER, conduitManager.DomainElementField("ConduitDiameter", FieldGroupDefinition.PhysicalFieldGroupName) as IUnitizedField);


					}
			return fieldMapping;
		}

	} //End CircularChannelDataLoader


} //Namespace
