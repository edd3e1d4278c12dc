/*
 * Writes a tap node into the SWMM input as a junction, plus a matching coordinate row that uses
 * the same node name. Callers pass the tap to BuildSwmmInputSections(TapNode). That overload
 * stores the tap, runs the parameterless override that writes the rows, and then records the tap
 * ID so TapCreated can report it. The junction invert comes from the tap's reference conduit. When
 * the computed elevation lies below that invert, a validation notification is raised, but the
 * invert is still used.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System;
	using System.Collections.Generic;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Support.Units;
	using Syrofen.Support.Support;
	using Syrofen.SwmmInputBuilder;
	using Syrofen.Calculations.SWMM5.InputBuilder;
	using Syrofen.Calculations.StormSewer;
	using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
	using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
	using Syrofen.Support.User;

	public class TapNodeSwmmInputAdapter : GarvivikElementSwmmInputAdapter
	{
		#region Constructors

		public TapNodeSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder) :
			base(domainDataSet, file, hhRunner, builder)
		{
		}

		#endregion


		#region Protected Properties

		protected override int ElementType
		{
			get
			{
				return (int)ModelingElementType.GenericInletOutlet;
			}
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// IDs are added only after the rows are written, so a tap whose build throws is not
		/// counted as created.
		/// </summary>
		HashSet<int> _CreatedTaps = new HashSet<int>();
		public bool TapCreated(int tapID)
		{
			return _CreatedTaps.Contains(tapID);
		}

		/// <summary>
		/// The parameterless override reads _CurrentTapNode, so calling it directly before this
		/// overload has run leaves the tap null.
		/// </summary>
		public void BuildSwmmInputSections(TapNode tap)
		{
			_CurrentTapNode = tap;
			this.BuildSwmmInputSections();
			_CreatedTaps.Add(tap.ID);
		}

		/// <summary>
		/// Depths and the invert are given in feet and converted to the input file's unit system by
		/// SetValue. The node ID is also added to the builder's Manholes collection.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			SwmmInputRow r = JunctionSection.NewInputRow();
			r.SetValue("Name", base.GetSwmmElementLabel());
			this.Builder.Manholes.Add(this.IDomainElement.Id);
			r.SetValue("SurchargeDepth", 1000.0, Unit.Feet, base.InputFile.UnitSystem);
			
            r.SetValue("Invert", CalculateAndValidateInvert(), Unit.Feet, base.InputFile.UnitSystem);
			r.SetValue("MaxDepth", 10.0, Unit.Feet, base.InputFile.UnitSystem);
			this.SetCoordinatesForNode();
		}

        /// <summary>
        /// Without a reference conduit the invert is 0. Otherwise the conduit invert at the tap
        /// location is returned. Elevation is recomputed first, so the comparison uses current
        /// data. A mismatch only adds a notification, and the returned value stays the same.
        /// </summary>
        private double CalculateAndValidateInvert()
        {
            if (_CurrentTapNode.ReferenceConduitID != null)
            {
                double invert = _CurrentTapNode.ComputeLinkInvertAtPipeLocation();
				// the invert should never be in conflict with the tap elevation
	            _CurrentTapNode.ComputeElevation();
	            double elevation = _CurrentTapNode.Elevation;
				if (elevation < invert)
				{
					SwmmValidatorLibrary.Instance[MessageKeys.SWMM_ConnectionPipeTapInvertMismatch].
						ApplyUserNotificationWithoutValidating(new ValidatorArgs("TapNodeDerivedResults_ConnectionElevation", IDomainElement.Id, (int)ModelingElementType.GenericInletOutlet, null));
				}
                return invert;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The node's HMIGeometry point supplies X and Y, which are treated as feet and converted
        /// to the file's units.
        /// </summary>
        protected void SetCoordinatesForNode()
        {
            IField coordinateField = DynamicDomainDataSet.FieldManager.DomainElementField("HMIGeometry",
                    IDomainElement.DomainElementTypeID);
            GeometryPoint location = (GeometryPoint)coordinateField.GetValue(IDomainElement.Id);

            SwmmCoordinateInputSection coordinateSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
            SwmmInputRow r = coordinateSection.NewInputRow();
            r.SetValue("Node", GetSwmmElementLabel());
            r.SetValue("X-Coord", location.X, Unit.Feet, InputFile.UnitSystem);
            r.SetValue("Y-Coord", location.Y, Unit.Feet, InputFile.UnitSystem);
        }
        #endregion

		#region Private Properties

		private TapNode _CurrentTapNode;

		/// <summary>
		/// The junction section is fetched once and then reused for every tap this adapter writes.
		/// </summary>
		private SwmmJunctionInputSection JunctionSection
		{
			get
			{
				if (_JunctionSection == null)
				{
					_JunctionSection = (SwmmJunctionInputSection)Builder.SwmmInputFile.GetSection("JUNCTIONS");
				}
				return _JunctionSection;
			}
		}
		private SwmmJunctionInputSection _JunctionSection;
		#endregion


	
	
	}
}
