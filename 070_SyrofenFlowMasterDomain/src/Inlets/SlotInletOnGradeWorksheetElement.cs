/*
 * Models a slotted drain inlet on a gutter grade as a worksheet element whose inputs and results
 * live in its manager's fields, keyed by the element's Id. Input properties read and write those
 * fields directly. Each result property starts as NaN in a private cache and is resolved on first
 * read. Most results are computed through the slotted-drain calculator or the conventional gutter
 * calculator, which pull in the inputs and other results they need, and are then written back to
 * the manager. Efficiency and SlotLength are computed only when WorksheetSolveFor names them and
 * are otherwise read from storage, so the chain between them does not loop. Solve reads every
 * result to force the whole chain to compute and persist, and rating table setup rows are copied
 * between a list and a four-column collection field.
 */
using System;
using System.Collections;
namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// Every input and result is stored per element in the manager's fields; the private fields
	/// below only cache results for this instance.
	/// </summary>
	public class SlotInletOnGradeWorksheetElement : WorksheetElement
	{
		/// <summary>
		/// Backing value for SelectedFrictionMethod; it holds the enum's default value until the
		/// setter runs, after which it is always Mannings.
		/// </summary>
		private SelectedFrictionMethod m_SelectedFrictionMethod;
		/// <summary>
		/// NaN marks a result not yet resolved in this instance; the getters test it with
		/// double.IsNaN because NaN never compares equal to itself.
		/// </summary>
		private double m_Efficiency = double.NaN;
		private double m_SlotLength = double.NaN;
		private double m_InterceptedFlow = double.NaN;
		private double m_BypassFlow = double.NaN;
		private double m_Spread = double.NaN;
		private double m_Depth = double.NaN;
		private double m_FlowArea = double.NaN;
		private double m_GutterDepression = double.NaN;
		private double m_TotalDepression = double.NaN;
		private double m_Velocity = double.NaN;
		private double m_EquivalentCrossSlope = double.NaN;
		private double m_LengthFactor = double.NaN;
		private double m_TotalInterceptionLength = double.NaN;
		/// <summary>
		/// Handles the inlet-specific results: efficiency, slot length, intercepted and bypass
		/// flow, total depression, equivalent cross slope, length factor and interception length.
		/// The gutter calculator below handles spread, depth, flow area, gutter depression and
		/// velocity.
		/// </summary>
		private Syrofen.Hydraulics.InletElements.SlottedDrainInletOnGrade m_SlotInletOnGradeCalculator = new Syrofen.Hydraulics.InletElements.SlottedDrainInletOnGrade();
		/// <summary>
		/// Reused list returned by the RatingTableSetupCollection getter, which clears and refills
		/// it on every read.
		/// </summary>
		private ArrayList m_RatingTableSetupCollection = new ArrayList();
		private Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection m_GutterCalculator = new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
		public SlotInletOnGradeWorksheetElement(int id, Syrofen.Domain.IModelingElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
		{
		}
		/// <summary>
		/// Forces every result to be resolved by reading each property. Each getter resolves the
		/// results it depends on itself, so no read here relies on an earlier line having run.
		/// </summary>
		public override void Solve()
		{
			// The values are discarded; num only gives each property read a target.
			// LocalDepression and LocalDepressionWidth at the end are plain inputs and are only
			// read.
			double num = this.Efficiency;
			num = this.SlotLength;
			num = this.InterceptedFlow;
			num = this.BypassFlow;
			num = this.Spread;
			num = this.Depth;
			num = this.FlowArea;
			num = this.GutterDepression;
			num = this.TotalDepression;
			num = this.Velocity;
			num = this.EquivalentCrossSlope;
			num = this.LengthFactor;
			num = this.TotalInterceptionLength;
			num = this.LocalDepression;
			num = this.LocalDepressionWidth;
		}
		/// <summary>
		/// Inputs like this one have no cache: every read and write goes straight to the manager's
		/// field for this element's Id. The cast expects the manager to be a
		/// SlotInletOnGradeWorksheetElementManager and throws otherwise.
		/// </summary>
		public double Discharge
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).DischargeField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).DischargeField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Used for both Spread and TotalInterceptionLength.
		/// </summary>
		public double Slope
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).SlopeField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).SlopeField.SetValue(base.Id, value);
			}
		}
		public double GutterWidth
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterWidthField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterWidthField.SetValue(base.Id, value);
			}
		}
		public double GutterCrossSlope
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterCrossSlopeField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterCrossSlopeField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// The road and gutter cross slopes feed Spread, Depth, FlowArea, GutterDepression and
		/// EquivalentCrossSlope.
		/// </summary>
		public double RoadCrossSlope
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).RoadCrossSlopeField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).RoadCrossSlopeField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Passed to both calculators: to the gutter calculator for spread and to the slotted-drain
		/// calculator for the total interception length.
		/// </summary>
		public double RoughnessCoefficient
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).RoughnessCoefficientField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).RoughnessCoefficientField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Solved result when WorksheetSolveFor is Efficiency, which is also the value
		/// DefaultworksheetSolveFor returns; otherwise the stored value is read once and cached.
		/// </summary>
		public double Efficiency
		{
			get
			{
				if (double.IsNaN(this.m_Efficiency))
				{
					if (base.WorksheetSolveFor == Syrofen.FlowMaster.Domain.WorksheetSolveFor.Efficiency)
					{
						// A positive local depression needs a positive width, and this check runs
						// before any calculation. For example, LocalDepression 0.5 with width 0
						// throws here, while LocalDepression 0 skips the check whatever the width.
						if (this.LocalDepression > 0.0 && this.LocalDepressionWidth <= 0.0)
						{
							throw new Exception("Local Depression Width must be greater than zero.");
						}
						// Efficiency comes from LengthFactor, which pulls SlotLength (read from
						// storage, since it is not being solved) and TotalInterceptionLength. The
						// result is cached and persisted through the setter.
						this.Efficiency = (this.m_Efficiency = this.m_SlotInletOnGradeCalculator.CalculateEfficiency(this.LengthFactor));
					}
					else
					{
						// When not being solved, the stored efficiency is what SlotLength uses as
						// an input when SlotLength is solved.
						this.m_Efficiency = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).EfficiencyField.GetValue(base.Id);
					}
				}
				return this.m_Efficiency;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).EfficiencyField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Mirrors Efficiency: computed only when WorksheetSolveFor is SlotLength, otherwise read
		/// from storage and cached.
		/// </summary>
		public double SlotLength
		{
			get
			{
				if (double.IsNaN(this.m_SlotLength))
				{
					if (base.WorksheetSolveFor == Syrofen.FlowMaster.Domain.WorksheetSolveFor.SlotLength)
					{
						if (this.LocalDepression > 0.0 && this.LocalDepressionWidth <= 0.0)
						{
							throw new Exception("Local Depression Width must be greater than zero.");
						}
						// Computed from TotalInterceptionLength and Efficiency. In this branch
						// Efficiency is read from storage, so the two solvable values do not call
						// each other in a loop.
						this.SlotLength = (this.m_SlotLength = this.m_SlotInletOnGradeCalculator.CalculateLength(this.TotalInterceptionLength, this.Efficiency));
					}
					else
					{
						this.m_SlotLength = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).SlotLengthField.GetValue(base.Id);
					}
				}
				return this.m_SlotLength;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).SlotLengthField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Input used by TotalDepression and EquivalentCrossSlope, and by the width check in the
		/// two solved branches.
		/// </summary>
		public double LocalDepression
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).LocalDepressionField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).LocalDepressionField.SetValue(base.Id, value);
			}
		}
		public double LocalDepressionWidth
		{
			get
			{
				return (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).LocalDepressionWidthField.GetValue(base.Id);
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).LocalDepressionWidthField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Computed from Efficiency and Discharge on first read. Once the cache is set, each later
		/// read takes the value from the manager's field again, which the setter wrote when it was
		/// computed.
		/// </summary>
		public double InterceptedFlow
		{
			get
			{
				if (double.IsNaN(this.m_InterceptedFlow))
				{
					this.InterceptedFlow = (this.m_InterceptedFlow = this.m_SlotInletOnGradeCalculator.CalculateInterceptedFlow(this.Efficiency, this.Discharge));
				}
				else
				{
					this.m_InterceptedFlow = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).InterceptedFlowField.GetValue(base.Id);
				}
				return this.m_InterceptedFlow;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).InterceptedFlowField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Computed from Discharge and InterceptedFlow, with the same caching pattern as
		/// InterceptedFlow.
		/// </summary>
		public double BypassFlow
		{
			get
			{
				if (double.IsNaN(this.m_BypassFlow))
				{
					this.BypassFlow = (this.m_BypassFlow = this.m_SlotInletOnGradeCalculator.CalculateBypassFlow(this.Discharge, this.InterceptedFlow));
				}
				else
				{
					this.m_BypassFlow = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).BypassFlowField.GetValue(base.Id);
				}
				return this.m_BypassFlow;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).BypassFlowField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Root of the gutter geometry chain: Depth uses Spread, FlowArea uses Depth and Spread,
		/// and Velocity uses FlowArea.
		/// </summary>
		public double Spread
		{
			get
			{
				if (double.IsNaN(this.m_Spread))
				{
					this.Spread = (this.m_Spread = this.m_GutterCalculator.CalculateSpread(this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope, this.RoughnessCoefficient, this.Discharge, this.Slope));
				}
				else
				{
					this.m_Spread = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).SpreadField.GetValue(base.Id);
				}
				return this.m_Spread;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).SpreadField.SetValue(base.Id, value);
			}
		}
		public double Depth
		{
			get
			{
				if (double.IsNaN(this.m_Depth))
				{
					this.Depth = (this.m_Depth = this.m_GutterCalculator.CalculateGutterDepth(this.Spread, this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope));
				}
				else
				{
					this.m_Depth = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).DepthField.GetValue(base.Id);
				}
				return this.m_Depth;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).DepthField.SetValue(base.Id, value);
			}
		}
		public double FlowArea
		{
			get
			{
				if (double.IsNaN(this.m_FlowArea))
				{
					this.FlowArea = (this.m_FlowArea = this.m_GutterCalculator.CalculateFlowArea(this.Depth, this.Spread, this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope));
				}
				else
				{
					this.m_FlowArea = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).FlowAreaField.GetValue(base.Id);
				}
				return this.m_FlowArea;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).FlowAreaField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Depends only on the gutter and road cross slopes and the gutter width, not on discharge.
		/// </summary>
		public double GutterDepression
		{
			get
			{
				if (double.IsNaN(this.m_GutterDepression))
				{
					this.GutterDepression = (this.m_GutterDepression = this.m_GutterCalculator.CalculateGutterDepression(this.GutterCrossSlope, this.RoadCrossSlope, this.GutterWidth));
				}
				else
				{
					this.m_GutterDepression = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterDepressionField.GetValue(base.Id);
				}
				return this.m_GutterDepression;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).GutterDepressionField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Combines the LocalDepression input with the computed GutterDepression.
		/// </summary>
		public double TotalDepression
		{
			get
			{
				if (double.IsNaN(this.m_TotalDepression))
				{
					this.TotalDepression = (this.m_TotalDepression = this.m_SlotInletOnGradeCalculator.CalculateTotalDepression(this.LocalDepression, this.GutterDepression));
				}
				else
				{
					this.m_TotalDepression = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).TotalDepressionField.GetValue(base.Id);
				}
				return this.m_TotalDepression;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).TotalDepressionField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Computed from Discharge and FlowArea, so the first read also resolves Depth and Spread
		/// if needed.
		/// </summary>
		public double Velocity
		{
			get
			{
				if (double.IsNaN(this.m_Velocity))
				{
					this.Velocity = (this.m_Velocity = this.m_GutterCalculator.CalculateVelocityGivenDischarge(this.Discharge, this.FlowArea));
				}
				else
				{
					this.m_Velocity = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).VelocityField.GetValue(base.Id);
				}
				return this.m_Velocity;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).VelocityField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Draws on results from both calculators, GutterDepression and Spread, plus the local
		/// depression and its width.
		/// </summary>
		public double EquivalentCrossSlope
		{
			get
			{
				if (double.IsNaN(this.m_EquivalentCrossSlope))
				{
					this.EquivalentCrossSlope = (this.m_EquivalentCrossSlope = this.m_SlotInletOnGradeCalculator.CalculateEquivalentCrossSlope(this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope, this.GutterDepression, this.LocalDepression, this.LocalDepressionWidth, this.Spread));
				}
				else
				{
					this.m_EquivalentCrossSlope = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).EquivalentCrossSlopeField.GetValue(base.Id);
				}
				return this.m_EquivalentCrossSlope;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).EquivalentCrossSlopeField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Relates SlotLength to TotalInterceptionLength; when solving Efficiency, this is the only
		/// route by which slot length enters the result.
		/// </summary>
		public double LengthFactor
		{
			get
			{
				if (double.IsNaN(this.m_LengthFactor))
				{
					this.LengthFactor = (this.m_LengthFactor = this.m_SlotInletOnGradeCalculator.CalculateLengthFactor(this.SlotLength, this.TotalInterceptionLength));
				}
				else
				{
					this.m_LengthFactor = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).LengthFactorField.GetValue(base.Id);
				}
				return this.m_LengthFactor;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).LengthFactorField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Needs EquivalentCrossSlope, so the first read here also resolves GutterDepression and
		/// Spread.
		/// </summary>
		public double TotalInterceptionLength
		{
			get
			{
				if (double.IsNaN(this.m_TotalInterceptionLength))
				{
					this.TotalInterceptionLength = (this.m_TotalInterceptionLength = this.m_SlotInletOnGradeCalculator.CalculateTotalInterceptionLength(this.Discharge, this.Slope, this.RoughnessCoefficient, this.EquivalentCrossSlope));
				}
				else
				{
					this.m_TotalInterceptionLength = (double)((SlotInletOnGradeWorksheetElementManager)base.Manager).TotalInterceptionLengthField.GetValue(base.Id);
				}
				return this.m_TotalInterceptionLength;
			}
			set
			{
				((SlotInletOnGradeWorksheetElementManager)base.Manager).TotalInterceptionLengthField.SetValue(base.Id, value);
			}
		}
		/// <summary>
		/// Rows are persisted in a collection field of the manager with the columns FieldID,
		/// Minimum, Maximum and Increment; the list only mirrors them.
		/// </summary>
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				// Each read rebuilds the same list object from storage, so a reference from an
				// earlier read is refilled too. Rows added to the returned list are dropped on the
				// next read unless assigned back through the setter.
				this.m_RatingTableSetupCollection.Clear();
				Syrofen.Domain.ICollectionFieldListManager iCollectionFieldListManager = (Syrofen.Domain.ICollectionFieldListManager)((SlotInletOnGradeWorksheetElementManager)base.Manager).RatingTableSetupField.GetValue(base.Id);
				for (int i = 0; i < iCollectionFieldListManager.Count; i++)
				{
					Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement ratingTableSetupElement = new Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement();
					// Every column value, including FieldID, is read as a double.
					ratingTableSetupElement.FieldID = (double)iCollectionFieldListManager.Field("FieldID").GetValue(i);
					ratingTableSetupElement.Minimum = (double)iCollectionFieldListManager.Field("Minimum").GetValue(i);
					ratingTableSetupElement.Maximum = (double)iCollectionFieldListManager.Field("Maximum").GetValue(i);
					ratingTableSetupElement.Increment = (double)iCollectionFieldListManager.Field("Increment").GetValue(i);
					this.m_RatingTableSetupCollection.Add(ratingTableSetupElement);
				}
				return this.m_RatingTableSetupCollection;
			}
			set
			{
				// The given list becomes the cached list itself, so a later read of the getter
				// clears and refills the caller's list.
				this.m_RatingTableSetupCollection = value;
				Syrofen.Domain.ICollectionFieldListManager iCollectionFieldListManager = (Syrofen.Domain.ICollectionFieldListManager)((SlotInletOnGradeWorksheetElementManager)base.Manager).RatingTableSetupField.GetValue(base.Id);
				// Empties the stored rows by deleting index 0 until none remain; for example,
				// three rows go 3, 2, 1, 0.
				while (iCollectionFieldListManager.Count != 0)
				{
					iCollectionFieldListManager.Delete(0);
				}
				Syrofen.Support.Support.IEditField editField = (Syrofen.Support.Support.IEditField)iCollectionFieldListManager.Field("FieldID");
				Syrofen.Support.Support.IEditField editField2 = (Syrofen.Support.Support.IEditField)iCollectionFieldListManager.Field("Minimum");
				Syrofen.Support.Support.IEditField editField3 = (Syrofen.Support.Support.IEditField)iCollectionFieldListManager.Field("Maximum");
				Syrofen.Support.Support.IEditField editField4 = (Syrofen.Support.Support.IEditField)iCollectionFieldListManager.Field("Increment");
				// Every element must be a RatingTableSetupElement or the cast throws. A null list
				// throws at Count after the stored rows have already been deleted.
				for (int i = 0; i < this.m_RatingTableSetupCollection.Count; i++)
				{
					// Add returns the index of the new row, which the four field writes target;
					// afterwards the whole collection is stored back for this element's Id.
					int index = iCollectionFieldListManager.Add();
					editField.SetValue(index, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).FieldID);
					editField2.SetValue(index, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Minimum);
					editField3.SetValue(index, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Maximum);
					editField4.SetValue(index, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Increment);
				}
				((SlotInletOnGradeWorksheetElementManager)base.Manager).RatingTableSetupField.SetValue(base.Id, iCollectionFieldListManager);
			}
		}
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				return this.m_SelectedFrictionMethod;
			}
			set
			{
				// The assigned value is ignored, so Manning's is the only friction method this
				// worksheet keeps.
				this.m_SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
			}
		}
		/// <summary>
		/// Makes Efficiency this worksheet's default solve-for target, one of the two values the
		/// getters above can solve.
		/// </summary>
		protected override WorksheetSolveFor DefaultworksheetSolveFor
		{
			get
			{
				return Syrofen.FlowMaster.Domain.WorksheetSolveFor.Efficiency;
			}
		}
	}
}
