/*
 * Saves computed hydrographs, each a start, step and end time plus a series of flows, as
 * hydrograph support elements in the domain data set. WriteHydrograph first checks
 * StoreHydrographs. It then looks for an element with the same adjusted label, tag and source
 * scenario through FindHydrograph, and calls AddHydrograph only when none matches. After that it
 * replaces the element's flow list and sets its times. FixLabel runs in both lookup and creation
 * so a search matches what was stored, and MasterID from the constructor is the source scenario
 * value written and filtered on.
 */
using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common
{
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class HydrographWriter : IHydrographWriter
	{

		public HydrographWriter(INumericalEngineInput engineInput, DataType masterFormType, int masterID)
		{
			this.EngineInput = engineInput;
			this.MasterFormType = masterFormType;
			this.FormID = masterID;
			// Only a FRMCOMPUTE master keeps its ID as MasterID; for any other form type MasterID
			// is 0, while FormID always keeps the passed ID for the StoreHydrographs lookup.
			if (masterFormType == DataType.FRMCOMPUTE)
			{
				this.MasterID = masterID;
			}
			else
			{
				this.MasterID = 0;
			}
		}



		#region IHydrographWriter Members

		public void WriteHydrograph(int ownerID, int id, DataType fType, string fID, string fTag, SuffixType suffix, double tHYGstart, double tHYGstep, double tHYGend, int nHygPts, double[] flows)
		{

			if (!this.StoreHydrographs)
			{
				return;
			}

			// FindHydrograph returns 0 when nothing matches, which is what triggers creating a new
			// element.
			int hydrographID = this.FindHydrograph(fID, fTag, suffix);
			if (hydrographID == 0)
			{
				hydrographID = this.AddHydrograph(fID, fTag, suffix);
			}

			Domain.ISupportElementManager hydrographManager = this.EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
			hydrographManager.ModelingElementField("Label");
			hydrographManager.SupportElementField("Hydrographs_Tag");

			var hydrographCollectionEditParams = hydrographManager.SupportElementField("HydrographCollection") as IEditField;
			// The list is edited through this manager and then written back to the same hydrograph
			// with SetValue once the flows are added.
			var hydrographCollectionManager = (ICollectionFieldListManager)hydrographCollectionEditParams.GetValue(hydrographID);

			//delete the old values
			while (hydrographCollectionManager.Count > 0)
			{
				// Removing index 0 until Count is zero clears every point from an earlier write,
				// so the new series replaces it and is not appended.
				hydrographCollectionManager.Delete(0);
			}

			//set the time values
			var startTimeEditParams = hydrographManager.SupportElementField("Hydrographs_StartTime") as IEditField;
			((IUnitizedField)startTimeEditParams).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

			var timeStepEditParams = hydrographManager.SupportElementField("Hydrographs_Increment") as IEditField;
			((IUnitizedField)timeStepEditParams).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

			var endTimeEditParams = hydrographManager.SupportElementField("Hydrographs_EndTime") as IEditField;
			((IUnitizedField)endTimeEditParams).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

			// The working units were set first, so these times are taken as seconds and the flows
			// below as cubic feet per second.
			startTimeEditParams.SetValue(hydrographID, tHYGstart);
			timeStepEditParams.SetValue(hydrographID, tHYGstep);
			endTimeEditParams.SetValue(hydrographID, tHYGend);

			//flow values go into the hydrgraph list manager
			var flowListEditParams = hydrographCollectionManager.Field("HydrographCollection_Flow") as IEditField;
			((IUnitizedField)flowListEditParams).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			// flows is read from index 1 through nHygPts, so flows[0] is skipped and the array
			// needs at least nHygPts + 1 entries; with nHygPts of 3, flows[1], flows[2] and
			// flows[3] become list items in that order, and zero or less adds none.
			for (int counter = 1; counter <= nHygPts; counter++)
			{
				int itemIndex = hydrographCollectionManager.Add();
				flowListEditParams.SetValue(itemIndex, flows[counter]);
			}

			//set the collection for the original item back into the hydrograph list manager
			hydrographCollectionEditParams.SetValue(hydrographID, hydrographCollectionManager);

		}



		/// <summary>
		/// Always false under a test unit; otherwise the option comes from the engine's calculation
		/// options or from the TR-55 tabular hydrograph with ID FormID.
		/// </summary>
		public virtual bool StoreHydrographs
		{
			get
			{
				//get the setting for store hydrograph value for this form
				//this stuff is really form-specific

				if (TestUnitPermission.IsTestUnitRunning())
				{
					return false;
				}

				if (this.MasterFormType == DataType.FRMCOMPUTE)
				{
					// Compute forms use the engine-wide calculation option; every other form type
					// reads the option of its own TR55TabularHydrograph element by FormID.
					return (bool)this.EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_StoreHydrographs");
				}

				return (bool)this.EngineInput.GetSupportElementValue("TR55TabularHydrograph", "TR55TabularHydrograph_StoreHydrograph", FormID);
			}
		}

		#endregion

		private int FindHydrograph(string label, string tag, SuffixType suffix)
		{
			//compacts code elsewhere

			if (!this.StoreHydrographs)
			{
				return 0;
			}

			Domain.ISupportElementManager hydrographManager = this.EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
			var labelField = hydrographManager.ModelingElementField("Label");
			var tagField = hydrographManager.SupportElementField("Hydrographs_Tag");
			var sourceScenarioField = hydrographManager.SupportElementField("Hydrographs_SourceScenarioID");

			label = FixLabel(label, suffix);

			FilterContextCollection filterCol = new FilterContextCollection();
			filterCol.Add(labelField, ComparisonOperator.EqualTo, label);
			filterCol.Add(tagField, ComparisonOperator.EqualTo, tag);
			// Matching on MasterID keeps hydrographs from different source scenarios apart even
			// when label and tag are equal.
			filterCol.Add(sourceScenarioField, ComparisonOperator.EqualTo, MasterID);

			using (Domain.IHmIDDelayedCollection col = hydrographManager.SelectElementIDs(new SortContextCollection(), filterCol))
			{
				if (col.Count > 0)
				{
					// Only the first match is used; with an empty sort context, which match comes
					// first depends on the manager.
					return col[0];
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns 0 without adding anything when storing is off.
		/// </summary>
		public int AddHydrograph(string label, string tag, SuffixType suffix)
		{

			if (!this.StoreHydrographs)
			{
				return 0;
			}

			Domain.ISupportElementManager hydrographManager = this.EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
			var labelField = hydrographManager.ModelingElementField("Label") as IEditField;
			var tagField = hydrographManager.SupportElementField("Hydrographs_Tag") as IEditField;
			var sourceScenarioField = hydrographManager.SupportElementField("Hydrographs_SourceScenarioID") as IEditField;

			label = this.FixLabel(label, suffix);

			// The value returned by Add is the key for the field writes below, and WriteHydrograph
			// uses it as hydrographID.
			int itemIndex = hydrographManager.Add();

			labelField.SetValue(itemIndex, label);
			tagField.SetValue(itemIndex, tag);
			sourceScenarioField.SetValue(itemIndex, MasterID);

			return itemIndex;
		}

		private string FixLabel(string label, SuffixType suffix)
		{

			string fixLabel = label.Trim();
			if (suffix != SuffixType.Empty)
			{
				// With a suffix, the label is rebuilt from the ShortHydrographLabel text, using
				// the trimmed label and the suffix name; with SuffixType.Empty only the trimmed
				// label is kept.
				fixLabel = TextManager.Current["ShortHydrographLabel", label.Trim(), suffix.ToString()];
			}

			return fixLabel;
		}

		private INumericalEngineInput EngineInput { get; set; }

		private DataType MasterFormType { get; set; }

		private int MasterID { get; set; }

		private int FormID { get; set; }
	}
}
