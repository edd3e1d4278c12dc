/*
 * Holds the inputs and results of a grate-inlet-in-sag worksheet for one element id. Each value is
 * cached in a field that starts as NaN and is backed by a field on the owning
 * GrateInletInSagWorksheetElementManager. Input getters load from the manager on first read.
 * Result getters instead compute through the gutter-section and grate-inlet calculators, then
 * store the answer through their own setter, which writes both the cache and the manager field.
 * WorksheetSolveFor decides whether Spread or GrateLength is computed; the other is read from
 * storage, and Solve drives the whole chain by reading every result in a fixed order.
 */
using System;
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

using TextManager= Syrofen.Support.Support.TextManager;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// Every getter and setter casts Manager to GrateInletInSagWorksheetElementManager, so an
	/// instance works only when that manager created it, as its NewModelingElement does.
	/// </summary>
	public class GrateInletInSagWorksheetElement : WorksheetElement
	{
		/// <summary>
		/// NaN marks a value not yet read or computed, and once a cache holds a number the getter
		/// returns it without consulting the manager. A stored value that is itself NaN leaves the
		/// cache at NaN, so it is fetched again on every read.
		/// </summary>
		private double m_Discharge = double.NaN;
		private double m_Spread = double.NaN;
		private double m_GutterWidth = double.NaN;
		private double m_GutterCrossSlope = double.NaN;
		private double m_RoadCrossSlope = double.NaN;
		private double m_GrateWidth = double.NaN;
		private double m_GrateLength = double.NaN;
		private double m_LocalDepression = double.NaN;
		private double m_LocalDepressionWidth = double.NaN;
		double m_Clogging = double.NaN;
		private double m_Depth = double.NaN;
		private double m_GutterDepression = double.NaN;
		private double m_TotalDepression = double.NaN;
		private double m_OpenGrateArea = double.NaN;
		private double m_ActiveGrateWeirLength = double.NaN;

		/// <summary>
		/// The gutter calculator supplies spread and gutter depression; the grate calculator
		/// supplies length, depth, total depression, open area, perimeter and height across the
		/// grate.
		/// </summary>
		Hydraulics.UniformFlowSections.ConventionalGutterSection m_GutterSectionCalculator = new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
		Hydraulics.InletElements.GrateInletInSag m_GrateInletInSagCalculator = new Syrofen.Hydraulics.InletElements.GrateInletInSag();
		/// <summary>
		/// This same list object is cleared and refilled on each read of
		/// RatingTableSetupCollection.
		/// </summary>
		ArrayList m_RatingTableSetupCollection = new ArrayList();

		#region Constructor(s)

		public GrateInletInSagWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{
		}

		#endregion<Constructor(s)

		/// <summary>
		/// Each result property is read only so that it computes and stores itself, and dRet is
		/// discarded. Spread comes first: when solving for spread, its calculation pulls in Depth
		/// and the grate results; when solving for length, Spread resolves to the stored value,
		/// which GrateLength then uses. An exception from any getter stops Solve at that read.
		/// </summary>
		public override void Solve()
		{
			double dRet=0.0;

			dRet = this.Spread;
			dRet = this.GrateLength;
			dRet = this.Depth;
			dRet = this.GutterDepression;
			dRet = this.TotalDepression;
			dRet = this.OpenGrateArea;
			dRet = this.ActiveGrateWeirLength;
		}

		#region Properties

		#region InputFields

		/// <summary>
		/// This is the pattern for plain inputs. The first read unboxes the manager's stored object
		/// for this id as a double, which throws if it is not a boxed double. The setter updates
		/// the cache and writes through, so both hold the same value.
		/// </summary>
		public double Discharge
		{
			get
			{
				if (double.IsNaN(this.m_Discharge))
				{
					m_Discharge = (double)((GrateInletInSagWorksheetElementManager)this.Manager).DischargeField.GetValue(this.Id);
				}
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value);
			}
		}

		public double Spread
		{
			get
			{
				if (double.IsNaN(this.m_Spread))
				{
					// When spread is the unknown it is derived from the computed Depth; otherwise
					// it is an input loaded from storage.
					if(this.WorksheetSolveFor == WorksheetSolveFor.Spread)
					{
						// Both checks run before Depth is evaluated, so a stored grate length of 0
						// throws before any calculator is called.
						if(this.GrateLength <= 0)
						{
							throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero"]);
						}
						if(this.RoadCrossSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero"]);
						}

						// Assigning through the setter caches the result and persists it to
						// SpreadField in one step.
						this.Spread = this.m_GutterSectionCalculator.CalculateSpreadUsingDepth(this.Depth, this.LocalDepression, this.LocalDepressionWidth, this.GutterCrossSlope, this.RoadCrossSlope, this.GutterWidth);
					}
					else
					{
						m_Spread = (double)((GrateInletInSagWorksheetElementManager)this.Manager).SpreadField.GetValue(this.Id);
					}
				}
				return m_Spread;
			}
			set
			{
				m_Spread = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).SpreadField.SetValue(this.Id, value);
			}
		}

		public double GutterWidth
		{
			get
			{
				if (double.IsNaN(this.m_GutterWidth))
				{
					m_GutterWidth = (double)((GrateInletInSagWorksheetElementManager)this.Manager).GutterWidthField.GetValue(this.Id);
				}
				return m_GutterWidth;
			}
			set
			{
				m_GutterWidth = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).GutterWidthField.SetValue(this.Id, value);
			}
		}

		public double GutterCrossSlope
		{
			get
			{
				if (double.IsNaN(this.m_GutterCrossSlope))
				{
					m_GutterCrossSlope = (double)((GrateInletInSagWorksheetElementManager)this.Manager).GutterCrossSlopeField.GetValue(this.Id);
				}
				return m_GutterCrossSlope;
			}
			set
			{
				m_GutterCrossSlope = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).GutterCrossSlopeField.SetValue(this.Id, value);
			}
		}

		public double RoadCrossSlope
		{
			get
			{
				if (double.IsNaN(this.m_RoadCrossSlope))
				{
					m_RoadCrossSlope = (double)((GrateInletInSagWorksheetElementManager)this.Manager).RoadCrossSlopeField.GetValue(this.Id);
				}
				return m_RoadCrossSlope;
			}
			set
			{
				m_RoadCrossSlope = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).RoadCrossSlopeField.SetValue(this.Id, value);
			}
		}

		public double GrateWidth
		{
			get
			{
				if (double.IsNaN(this.m_GrateWidth))
				{
					m_GrateWidth = (double)((GrateInletInSagWorksheetElementManager)this.Manager).GrateWidthField.GetValue(this.Id);

					// The width check reads the cached field and is skipped when the gutter
					// width is zero or negative.
					if(this.m_GrateWidth > this.GutterWidth && this.GutterWidth > 0)
					{
						m_GrateWidth = double.NaN;
						throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth"]);
					}
				}
				return m_GrateWidth;
			}
			set
			{
				m_GrateWidth = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).GrateWidthField.SetValue(this.Id, value);
			}
		}

		public double GrateLength
		{
			get
			{
				if (double.IsNaN(this.m_GrateLength))
				{
					// This mirrors Spread: as the unknown, grate length is computed from the
					// stored Spread and the other inputs, with Clogging and GrateWidth validated
					// as they are read. Spread and GrateLength cannot both compute in one solve,
					// since each branch needs its own WorksheetSolveFor value.
					if(this.WorksheetSolveFor == WorksheetSolveFor.GrateLength)
					{
						if(this.RoadCrossSlope <= 0)
						{
							throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero"]);
						}

						// The GrateType enum reaches the calculator as its int value.
						this.m_GrateLength = this.GrateLength = this.m_GrateInletInSagCalculator.CalculateLength(this.Spread, Discharge, LocalDepression, LocalDepressionWidth, GutterWidth, RoadCrossSlope, GutterCrossSlope, Clogging, GrateWidth, (int)GrateType);
					}
					else
					{
						m_GrateLength = (double)((GrateInletInSagWorksheetElementManager)this.Manager).GrateLengthField.GetValue(this.Id);
					}
				}
				return m_GrateLength;
			}
			set
			{
				m_GrateLength = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).GrateLengthField.SetValue(this.Id, value);
			}
		}

		public double LocalDepression
		{
			get
			{
				if (double.IsNaN(this.m_LocalDepression))
				{
					m_LocalDepression = (double)((GrateInletInSagWorksheetElementManager)this.Manager).LocalDepressionField.GetValue(this.Id);
				}
				return m_LocalDepression;
			}
			set
			{
				m_LocalDepression = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).LocalDepressionField.SetValue(this.Id, value);
			}
		}

		public double LocalDepressionWidth
		{
			get
			{
				if (double.IsNaN(this.m_LocalDepressionWidth))
				{
					m_LocalDepressionWidth = (double)((GrateInletInSagWorksheetElementManager)this.Manager).LocalDepressionWidthField.GetValue(this.Id);
				}
				return m_LocalDepressionWidth;
			}
			set
			{
				m_LocalDepressionWidth = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).LocalDepressionWidthField.SetValue(this.Id, value);
			}
		}

		/// <summary>
		/// This value is not cached: every read goes to GrateTypeField, so a change made directly
		/// on the manager is seen at once.
		/// </summary>
		public Hydraulics.InletElements.GrateType GrateType
		{
			get
			{
				return (Hydraulics.InletElements.GrateType)((GrateInletInSagWorksheetElementManager)this.Manager).GrateTypeField.GetValue(this.Id);
			}
			set
			{
				((GrateInletInSagWorksheetElementManager)this.Manager).GrateTypeField.SetValue(this.Id, value);
			}
		}

		public double Clogging
		{
			get
			{
				if (double.IsNaN(this.m_Clogging))
				{
					m_Clogging = (double)((GrateInletInSagWorksheetElementManager)this.Manager).CloggingField.GetValue(this.Id);

					// Clogging is a fraction, so the valid range is from 0 up to, but not
					// including, 1 (0% to under 100%). A value of 1 or more, or below 0, throws. A
					// rejected value is cleared from the cache, so a second read checks it again.
					if(this.m_Clogging >= 1.0 || this.m_Clogging < 0.0)
					{
						m_Clogging = double.NaN;
						throw new Exception(TextManager.Current["fmCloggingPercentageMustBeBetween0And100"]);
					}
				}
				return m_Clogging;
			}
			set
			{
				m_Clogging = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).CloggingField.SetValue(this.Id, value);
			}
		}

		#endregion<Input Fields>

		#region Result Fields

		/// <summary>
		/// Depth is always calculated rather than loaded, even though the setter persists it. Its
		/// inputs pull in OpenGrateArea, ActiveGrateWeirLength and HeightAcrossGrate, which depend
		/// on GrateLength, GrateWidth and Clogging, so a failed width or clogging check surfaces
		/// here.
		/// </summary>
		public double Depth
		{
			get
			{
				if (double.IsNaN(this.m_Depth))
				{
					this.Depth = this.m_GrateInletInSagCalculator.CalculateDepth(this.Discharge, this.OpenGrateArea, this.LocalDepression, this.GrateWidth, this.HeightAcrossGrate, this.ActiveGrateWeirLength, GrateLength);
				}
				return m_Depth;
			}
			set
			{
				m_Depth = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).DepthField.SetValue(this.Id, value);
			}
		}

		public double GutterDepression
		{
			get
			{
				if (double.IsNaN(this.m_GutterDepression))
				{
					this.GutterDepression = this.m_GutterSectionCalculator.CalculateGutterDepression(this.GutterCrossSlope, this.RoadCrossSlope, this.GutterWidth);
				}
				return m_GutterDepression;
			}
			set
			{
				m_GutterDepression = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).GutterDepressionField.SetValue(this.Id, value);
			}
		}

		public double TotalDepression
		{
			get
			{
				if (double.IsNaN(this.m_TotalDepression))
				{
					// Reading this first also computes and stores GutterDepression.
					this.TotalDepression = this.m_GrateInletInSagCalculator.CalculateTotalDepression(this.LocalDepression, this.GutterDepression);
				}
				return m_TotalDepression;
			}
			set
			{
				m_TotalDepression = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).TotalDepressionField.SetValue(this.Id, value);
			}
		}

		public double OpenGrateArea
		{
			get
			{
				if (double.IsNaN(this.m_OpenGrateArea))
				{
					// Reading this validates Clogging and GrateWidth and, when solving for length,
					// triggers the GrateLength calculation.
					this.OpenGrateArea = this.m_GrateInletInSagCalculator.CalculateOpenGrateArea(this.GrateLength, this.GrateWidth, this.Clogging, (int)this.GrateType);
				}
				return m_OpenGrateArea;
			}
			set
			{
				m_OpenGrateArea = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).OpenGrateAreaField.SetValue(this.Id, value);
			}
		}

		public double ActiveGrateWeirLength
		{
			get
			{
				if (double.IsNaN(this.m_ActiveGrateWeirLength))
				{
					this.ActiveGrateWeirLength = this.m_GrateInletInSagCalculator.CalculateActiveGratePerimeter(this.Clogging, this.GrateLength, this.GrateWidth);
				}
				return m_ActiveGrateWeirLength;
			}
			set
			{
				m_ActiveGrateWeirLength = value;
				((GrateInletInSagWorksheetElementManager)this.Manager).ActiveGrateWeirLengthField.SetValue(this.Id, value);
			}
		}

		/// <summary>
		/// This value is private and recomputed on every read, so it is neither cached nor stored.
		/// </summary>
		double HeightAcrossGrate
		{
			get
			{
				return this.m_GrateInletInSagCalculator.CalculateHeightAcrossGrate(GrateWidth, RoadCrossSlope, GutterCrossSlope, GutterWidth, LocalDepression, LocalDepressionWidth);
			}
		}
		#endregion<Result Fields>

		/// <summary>
		/// The method is fixed to Mannings for this worksheet, and the setter discards any value
		/// assigned.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				return SelectedFrictionMethod.Mannings;
			}
			set
			{
			}
		}

		protected override WorksheetSolveFor DefaultworksheetSolveFor
		{
			get
			{
				return WorksheetSolveFor.Spread;
			}
		}

		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				// The list is rebuilt on every read with one RatingTableSetupElement per row of
				// RatingTableSetupField, each of its four columns unboxed as a double. Zero rows
				// yield an empty list.
				m_RatingTableSetupCollection.Clear();

				ICollectionFieldListManager ratingDataManager;
				ratingDataManager = (ICollectionFieldListManager)((GrateInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(this.Id);

				for(int i=0; i<ratingDataManager.Count; i++)
				{
					RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();

					ratingTableSetupElement.FieldID = (double)ratingDataManager.Field("FieldID").GetValue(i);
					ratingTableSetupElement.Minimum = (double)ratingDataManager.Field("Minimum").GetValue(i);
					ratingTableSetupElement.Maximum = (double)ratingDataManager.Field("Maximum").GetValue(i);
					ratingTableSetupElement.Increment = (double)ratingDataManager.Field("Increment").GetValue(i);

					m_RatingTableSetupCollection.Add(ratingTableSetupElement);
				}

				return m_RatingTableSetupCollection;
			}
			set
			{
				// The assigned list becomes the cache, so a later read clears and refills that
				// same list object.
				m_RatingTableSetupCollection = value;

				ICollectionFieldListManager ratingDataManager;
				ratingDataManager = (ICollectionFieldListManager)((GrateInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(this.Id);

				// Deleting index 0 until Count reaches zero empties the rows whatever their
				// number, before one row per list entry is added.
				while(ratingDataManager.Count != 0)
				{
					ratingDataManager.Delete(0);
				}

				Support.Support.IEditField ratingElementfieldId = (Support.Support.IEditField)ratingDataManager.Field("FieldID");
				Support.Support.IEditField ratingElementMinimum = (Support.Support.IEditField)ratingDataManager.Field("Minimum");
				Support.Support.IEditField ratingElementMaximum = (Support.Support.IEditField)ratingDataManager.Field("Maximum");
				Support.Support.IEditField ratingElementIncrement = (Support.Support.IEditField)ratingDataManager.Field("Increment");

				for(int i=0; i<m_RatingTableSetupCollection.Count; i++)
				{
					// Add returns the new row's id, which the four column writes below address.
					int elementId = ratingDataManager.Add();
					ratingElementfieldId.SetValue(elementId, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					ratingElementMinimum.SetValue(elementId, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					ratingElementMaximum.SetValue(elementId, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					ratingElementIncrement.SetValue(elementId, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}

				((GrateInletInSagWorksheetElementManager)Manager).RatingTableSetupField.SetValue(this.Id, ratingDataManager);
			}
		}
		#endregion<Properties>
	}
}
