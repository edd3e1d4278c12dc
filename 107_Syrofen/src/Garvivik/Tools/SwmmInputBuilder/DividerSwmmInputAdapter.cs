/*
 * Writes the SWMM DIVIDERS entry for one divider node by extending the manhole adapter. The
 * overridden hooks supply a row from the DIVIDERS section and record the node in the builder's
 * divider list. After the base build has run, SetDividerData looks up the node's diversion link in
 * Builder.DiversionLinks and fills the link label, the divider type and that type's parameters.
 * For tabular diversions, CreateDividerCurve also writes the rating table into the CURVES section
 * under the name the divider row references.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System;
	using System.Globalization;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;
	using Syrofen.SwmmInputBuilder;
	using Syrofen.Calculations.SWMM5.InputBuilder;
	using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
	using static Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.CurveValidator;
	using Syrofen.Calculations.StormSewer;

		   
	/// <summary>
	/// Loader class for Divider Element data.
	/// </summary>
	public class DividerSwmmInputAdapter : ManholeSwmmInputAdapter2
	{
		#region private members

		/// <summary>
		/// Keyword strings written to the DividerType column, matching SWMM's divider type names.
		/// </summary>
		private struct DividerTypeNames
		{
			public const string CUTOFF = "CUTOFF";
			public const string OVERFLOW = "OVERFLOW";
			public const string TABULAR = "TABULAR";
			public const string WEIR = "WEIR";
		};

		#endregion

		/// <summary>
		/// Constructor for Dividers.
		/// </summary>
		/// <param name="domainDataSet">Data set containing node data.</param>
		/// <param name="file">The SWMM input file.</param>
		/// <param name="hhRunner">HH Engine.</param>
		/// <param name="builder">Input Builder object.</param>
		public DividerSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder) { }

		/// <summary>
		/// Build the dividers section of the input.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			// The base build must run first, because SetDividerData writes into the
			// CurrentInputRow the base has set up.
			base.BuildSwmmInputSections();

			SetDividerData();
		}

		protected override void ApplyTopology()
		{
			// Registers this node's id in the builder's divider list.
			Builder.Dividers.Add(CurrentID);
		}

		protected override SwmmInputRow GetNewInputRow()
		{
			// The cast assumes the DIVIDERS section is a SwmmDividerInputSection.
			SwmmDividerInputSection s = (SwmmDividerInputSection)InputFile.GetSection("DIVIDERS");
			return s.NewInputRow();
		}

		private void SetDividerData()
		{
			int cID = this.IDomainElement.Id;
			// Each divider node is expected to have a diversion link entry keyed by its element
			// id.
			DiversionLinkProperties dLink = Builder.DiversionLinks[cID];
			
			CurrentInputRow.SetValue("DividerLink", dLink.LinkLabel);
			switch (dLink.DiversionType)
			{
				// A pumped diversion gets only the link label and no DividerType; any enum value
				// not listed here does the same.
				case DiversionTypes.PumpedDiversion:
					break;
				case DiversionTypes.FlowThatStaysInPipe:
					CurrentInputRow.SetValue("DividerType", DividerTypeNames.OVERFLOW);
					break;
				case DiversionTypes.DiversionCurve:
					CurrentInputRow.SetValue("DividerType", DividerTypeNames.CUTOFF);
					// The cutoff flow is passed with CFS as its unit together with the file's unit
					// system.
					CurrentInputRow.SetValue("QMin", dLink.CutOffFlow, Unit.CFS, InputFile.UnitSystem);
					break;
				case DiversionTypes.WeirDiversion:
				    CurrentInputRow.SetValue("DividerType", DividerTypeNames.WEIR);
				    CurrentInputRow.SetValue("QMin", dLink.MinimumFlow, Unit.CFS, InputFile.UnitSystem);
				    CurrentInputRow.SetValue("Ht", dLink.MaximumDepth, Unit.Feet, InputFile.UnitSystem);
                    // Convert units back to meters before passing in for modeling if units in meters.
				    if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
				    {
                        // Under SI the weir length is converted from feet to meters and the
                        // coefficient from US to SI units before they are multiplied.
                        double weirLengthM = Unit.Meters.ConvertFrom(dLink.WeirLength, Unit.Feet);
                        double weirCoeffAdjusted = Unit.WeirCoefficientSi.ConvertFrom(dLink.WeirCoefficient, Unit.WeirCoefficientUs);
                        // For example, an adjusted coefficient of 1.84 and a length of 3.048 m
                        // give 1.84 × 3.048 / 0.001 = 5608.32.
                        double finalCoefficient = (weirCoeffAdjusted * weirLengthM) / 0.001;
				        // Invariant culture keeps '.' as the decimal separator whatever the
				        // machine's locale.
				        CurrentInputRow.SetValue("Cd", finalCoefficient.ToString(CultureInfo.InvariantCulture));
				    }
                    // Else use the info imperial.
				    else
				    {
				        // Under US units Cd is simply length times coefficient, so 10 ft × 3.0
				        // gives 30.
				        double cdVal = dLink.WeirLength * dLink.WeirCoefficient;
                        CurrentInputRow.SetValue("Cd", cdVal.ToString(CultureInfo.InvariantCulture));
				    }
                    
                    break;
				case DiversionTypes.SpreadSheetDiversion:
					CurrentInputRow.SetValue("DividerType", DividerTypeNames.TABULAR);
					// The divider row names the curve that CreateDividerCurve then writes to
					// CURVES.
					CurrentInputRow.SetValue("DCurve", dLink.CurveName);
					CreateDividerCurve();
					break;
			}
		}
		
		/// <summary>
		/// Create a divider curve.
		/// </summary>
		private void CreateDividerCurve()
		{
			int cID = this.IDomainElement.Id;
			DiversionLinkProperties dLink = Builder.DiversionLinks[cID];

			SwmmCurvesInputSection curvesSection = (SwmmCurvesInputSection)InputFile.GetSection("CURVES");
			IField divRatingCurveSP = DynamicDomainDataSet.FieldManager.DomainElementField("DiversionRatingCurve", 4, 3);
			// The curve table is read by the link's id, not by the divider node's id.
			ICollectionFieldListManager curveData = (ICollectionFieldListManager)divRatingCurveSP.GetValue(dLink.LinkId);
			IUnitizedField systemFlow = (IUnitizedField)curveData.Field("DiversionRatingCurve_SystemFlow");
			IUnitizedField divertedFlow = (IUnitizedField)curveData.Field("DiversionRatingCurve_DivertedFlow");

			// Setting the working units makes GetDoubleValue return m³/s or CFS, matching the
			// file's unit system.
			if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
			{
				systemFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
				divertedFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
			}
			else
			{
				systemFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
				divertedFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
			}

			if(curveData.Count > 0)
			{
				// Validates the table for non-positive values and emptiness before any rows are
				// written.
				SwmmValidatorLibrary.Instance[MessageKeys.DividerRatingCurveIsInvalid].Validate(
					new CurveValidatorArgs("DiversionRatingCurve", cID, 3, curveData,
										   "DiversionRatingCurve_SystemFlow", 
										   new MessageKeys[] { MessageKeys.DividerCannotContainNegativeAndZeroValues, MessageKeys.FieldDescription_Flow }, 
										   "DiversionRatingCurve_DivertedFlow", 
										   new MessageKeys[] { MessageKeys.FieldDescription_Flow, MessageKeys.DividerCannotContainNegativeAndZeroValues },
										   new MessageKeys[] { MessageKeys.FieldDescription_TableCannotBeEmpty },
										   1));
				
				SwmmInputRow currentInputRow;
				double systemF = systemFlow.GetDoubleValue(0);
				double divertedF = divertedFlow.GetDoubleValue(0);

				currentInputRow = curvesSection.NewInputRow();
				currentInputRow.SetValue("Name", dLink.CurveName);
				// Only the first row of a curve carries the Type; later rows repeat the name only,
				// so a three-point table yields three rows with one Type.
				currentInputRow.SetValue("Type", "Diversion");
				currentInputRow.SetValue("X-Value", systemF.ToString(CultureInfo.InvariantCulture));
				currentInputRow.SetValue("Y-Value", divertedF.ToString(CultureInfo.InvariantCulture));
				// Index 0 was written above, so the loop starts at 1.
				for (int i = 1; i < curveData.Count; i++)
				{
					systemF = systemFlow.GetDoubleValue(i);
					divertedF = divertedFlow.GetDoubleValue(i);
					currentInputRow = curvesSection.NewInputRow();
					currentInputRow.SetValue("Name", dLink.CurveName);
					currentInputRow.SetValue("X-Value", systemF.ToString(CultureInfo.InvariantCulture));
					currentInputRow.SetValue("Y-Value", divertedF.ToString(CultureInfo.InvariantCulture));
				}
			}
			else
			{
				// With an empty table, no curve rows are written and the user is notified against
				// the link as a conduit element; the divider row still names the curve.
				SwmmValidatorLibrary.Instance[MessageKeys.DividerFlowIsArbitraryZeroInformation].ApplyUserNotificationWithoutValidating(dLink.LinkId, (int)DomainElementType.ConduitElementManager, new string[] {});
			}
		}
	}
}
