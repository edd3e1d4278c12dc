/*
 * Exposes one broad-crested weir worksheet as a set of lazily evaluated properties. Each property
 * is backed by a NaN-initialised cache and by a stored field on the owning
 * BroadCrestedWeirWorksheetElementManager, addressed by this element's Id. A read returns the
 * cache, reads the stored field, or computes the value through a BroadCrestedWeirElement and
 * writes it back. It computes when the worksheet solves for that quantity or when the value is
 * derived. Getters call one another, so computing one quantity pulls in what it depends on; for
 * example, AdjustedWeirCoefficient reads WeirCoefficient and SubmergenceFactor. Solve empties
 * every cache and then reads the properties so that results are recomputed and persisted.
 */
#region Using Directives
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.FlowMaster.Domain.RatingElements;

#endregion

namespace Syrofen.FlowMaster.Domain
{
	public class BroadCrestedWeirWorksheetElement : WorksheetElement
	{
		#region Private Fields
		/// <summary>
		/// Every Calculate call in this class goes through this one instance, fed with values the
		/// getters read or compute from the other properties.
		/// </summary>
		private BroadCrestedWeirElement m_BroadCrestedWeirElement = new BroadCrestedWeirElement();
		/// <summary>
		/// NaN marks a cache as empty and each getter tests Double.IsNaN before doing work, so a
		/// stored value that is itself NaN is reread on every access.
		/// </summary>
		private double m_Discharge = Double.NaN;
		private double m_HeadwaterElevation = Double.NaN;
		private double m_CrestElevation = Double.NaN;
		private double m_TailwaterElevation = Double.NaN;
		private double m_CrestBreadth = Double.NaN;
		private double m_CrestLength = Double.NaN;
		private double m_HeadwaterHeightAboveCrest = Double.NaN;
		private double m_TailwaterHeightAboveCrest = Double.NaN;
		private double m_WeirCoefficient = Double.NaN;
		private double m_SubmergenceFactor = Double.NaN;
		private double m_AdjustedWeirCoefficient = Double.NaN;
		private double m_FlowArea = Double.NaN;
		private double m_Velocity = Double.NaN;
		private double m_WettedPerimeter = Double.NaN;
		private double m_TopWidth = Double.NaN;
		/// <summary>
		/// Reused by the RatingTableSetupCollection getter, which clears and refills this same list
		/// object on every read.
		/// </summary>
		private ArrayList m_RatingTableSetupCollection = new ArrayList();
		#endregion

		#region Constructors
		public BroadCrestedWeirWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker) {}
		#endregion

		#region Public Methods
		/// <summary>
		/// Solving clears the input and derived values, so each is reread from its stored field
		/// or recomputed.
		/// </summary>
		public override void Solve()
		{
			// Every cache must be emptied before base.Solve, or a getter would short-circuit on a
			// value left from an earlier solve; CrestSurfaceType has no cache and always reads
			// storage.
			m_Discharge = Double.NaN;
			m_HeadwaterElevation = Double.NaN;
			m_CrestElevation = Double.NaN;
			m_TailwaterElevation = Double.NaN;
			m_CrestBreadth = Double.NaN;
			m_CrestLength = Double.NaN;
			m_HeadwaterHeightAboveCrest = Double.NaN;
			m_TailwaterHeightAboveCrest = Double.NaN;
			m_WeirCoefficient = Double.NaN;
			m_SubmergenceFactor = Double.NaN;
			m_AdjustedWeirCoefficient = Double.NaN;
			m_FlowArea = Double.NaN;
			m_Velocity = Double.NaN;
			m_WettedPerimeter = Double.NaN;
			m_TopWidth = Double.NaN;

			base.Solve();

			// The local is only a sink: each read runs a getter for its side effect of computing
			// and writing back. Properties not listed are still reached through dependencies, e.g.
			// Velocity reads FlowArea, which reads HeadwaterHeightAboveCrest, and
			// AdjustedWeirCoefficient reads SubmergenceFactor.
			double discharge = this.Discharge;
			discharge = this.HeadwaterElevation;
			discharge = this.CrestElevation;
			discharge = this.TailwaterElevation;
			discharge = this.WeirCoefficient;
			discharge = this.CrestLength;
			discharge = this.Velocity;
			discharge = this.TailwaterHeightAboveCrest;
			discharge = this.WettedPerimeter;
			discharge = this.TopWidth;
			discharge = this.AdjustedWeirCoefficient;
		}

		#endregion //Public Methods

		#region Discharge Properties

		public double Discharge
		{
			get
			{
				if (Double.IsNaN(m_Discharge))
				{
					// When discharge is the unknown it is computed from AdjustedWeirCoefficient,
					// CrestLength and HeadwaterHeightAboveCrest; otherwise it is an input read
					// from storage.
					if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						// Both checks use <=, so equal elevations also fail: headwater 10.0 with
						// tailwater 10.0 throws here before any calculation runs.
						if (this.HeadwaterElevation <= this.TailwaterElevation)
						{
							throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
						}
						if (this.HeadwaterElevation <= this.CrestElevation)
						{
							throw new Exception("Headwater Elevation must be above Crest Elevation.");
						}
						// The inner assignment fills the cache and its value is then handed to the
						// setter, which persists it to DischargeField; the setter itself never
						// touches m_Discharge.
						this.Discharge = m_Discharge = m_BroadCrestedWeirElement.CalculateDischarge(this.AdjustedWeirCoefficient, this.CrestLength, this.HeadwaterHeightAboveCrest);
					}
					else
					{
						// The cast unboxes, so the stored object has to be a boxed double or the
						// read throws.
						m_Discharge = (double)((BroadCrestedWeirWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}
				return m_Discharge;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).DischargeField.SetValue(Id, value); }
		}

		public double HeadwaterElevation
		{
			get
			{
				if (Double.IsNaN(m_HeadwaterElevation))
				{
					if (this.WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
					{
						// Discharge is read here while the mode is HeadwaterElevation, so the
						// Discharge getter takes its storage branch and the two getters do not
						// recurse into each other.
						this.HeadwaterElevation = m_HeadwaterElevation = m_BroadCrestedWeirElement.CalculateHeadwaterElevation(this.Discharge, this.CrestElevation, this.CrestBreadth, this.CrestLength, this.CrestSurfaceType, this.TailwaterElevation);
					}
					else
					{
						m_HeadwaterElevation = (double)((BroadCrestedWeirWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
					}
				}
				return m_HeadwaterElevation;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value); }
		}

		public double CrestElevation
		{
			get
			{
				if (Double.IsNaN(m_CrestElevation))
				{
					if (this.WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
					{
						// Only headwater against tailwater is checked, because the crest elevation
						// is the unknown being solved for and cannot be compared yet.
						if (this.HeadwaterElevation <= this.TailwaterElevation)
						{
							throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
						}
						this.CrestElevation = m_CrestElevation = m_BroadCrestedWeirElement.CalculateCrestElevation(this.Discharge, this.HeadwaterElevation, this.CrestBreadth, this.CrestLength, this.CrestSurfaceType, this.TailwaterElevation);
					}
					else
					{
						m_CrestElevation = (double)((BroadCrestedWeirWorksheetElementManager)Manager).CrestElevationField.GetValue(Id);
					}
				}
				return m_CrestElevation;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).CrestElevationField.SetValue(Id, value); }
		}

		public double TailwaterElevation
		{
			get
			{
				// Tailwater elevation has no solve branch, so an empty cache is always filled from
				// storage.
				if (Double.IsNaN(m_TailwaterElevation))
				{
					m_TailwaterElevation = (double)((BroadCrestedWeirWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);
				}
				return m_TailwaterElevation;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value); }
		}

		public CrestSurfaceType CrestSurfaceType
		{
			// No cache here: every read goes to the stored field and unboxes it to
			// CrestSurfaceType.
			get { return (CrestSurfaceType)((BroadCrestedWeirWorksheetElementManager)Manager).CrestSurfaceTypeField.GetValue(Id); }
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).CrestSurfaceTypeField.SetValue(Id, value); }
		}

		public double CrestBreadth
		{
			get
			{
				// Like tailwater elevation, breadth is only ever an input read from storage.
				if (Double.IsNaN(m_CrestBreadth))
				{
					m_CrestBreadth = (double)((BroadCrestedWeirWorksheetElementManager)Manager).CrestBreadthField.GetValue(Id);
				}
				return m_CrestBreadth;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).CrestBreadthField.SetValue(Id, value); }
		}

		public double CrestLength
		{
			get
			{
				// This getter has no NaN check, so each read recomputes and writes back the crest
				// length, or rereads storage, even when it is called several times within one
				// Solve through Discharge, FlowArea, WettedPerimeter and TopWidth.
				if (this.WorksheetSolveFor == WorksheetSolveFor.CrestLength)
				{
					if (this.HeadwaterElevation <= this.TailwaterElevation)
					{
						throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
					}
					if (this.HeadwaterElevation <= this.CrestElevation)
					{
						throw new Exception("Headwater Elevation must be above Crest Elevation.");
					}
					this.CrestLength = m_CrestLength = m_BroadCrestedWeirElement.CalculateCrestLength(this.Discharge, this.AdjustedWeirCoefficient, this.HeadwaterHeightAboveCrest);
				}
				else
				{
					m_CrestLength = (double)((BroadCrestedWeirWorksheetElementManager)Manager).CrestLengthField.GetValue(Id);
				}
				return m_CrestLength;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).CrestLengthField.SetValue(Id, value); }
		}

		public double HeadwaterHeightAboveCrest
		{
			get
			{
				// Derived values like this one are never read back from storage: an empty cache
				// always triggers a calculation, and the setter only persists the result.
				if (Double.IsNaN(m_HeadwaterHeightAboveCrest))
				{
					// Whichever of headwater or crest elevation is the unknown is solved first by
					// its own getter before this height is computed.
					this.HeadwaterHeightAboveCrest = m_HeadwaterHeightAboveCrest = m_BroadCrestedWeirElement.CalculateHeadwaterHeightAboveCrest(this.HeadwaterElevation, this.CrestElevation);
				}
				return m_HeadwaterHeightAboveCrest;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).HeadwaterHeightAboveCrestField.SetValue(Id, value); }
		}

		public double TailwaterHeightAboveCrest
		{
			get
			{
				if (Double.IsNaN(m_TailwaterHeightAboveCrest))
				{
					this.TailwaterHeightAboveCrest = m_TailwaterHeightAboveCrest = m_BroadCrestedWeirElement.CalculateTailwaterHeightAboveCrest(this.TailwaterElevation, this.CrestElevation);
				}
				return m_TailwaterHeightAboveCrest;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).TailwaterHeightAboveCrestField.SetValue(Id, value); }
		}

		public double WeirCoefficient
		{
			get
			{
				if (Double.IsNaN(m_WeirCoefficient))
				{
					// Depends on surface type, head above crest and crest breadth; because the
					// result is cached, a change to any of these takes effect only after Solve
					// empties the cache.
					this.WeirCoefficient = m_WeirCoefficient = m_BroadCrestedWeirElement.CalculateWeirCoefficient(this.CrestSurfaceType, this.HeadwaterHeightAboveCrest, this.CrestBreadth);
				}
				return m_WeirCoefficient;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).WeirCoefficientField.SetValue(Id, value); }
		}

		public double SubmergenceFactor
		{
			get
			{
				if (Double.IsNaN(m_SubmergenceFactor))
				{
					// Compares tailwater, headwater and crest elevations for the given surface
					// type; the result feeds only AdjustedWeirCoefficient in this class.
					this.SubmergenceFactor = m_SubmergenceFactor = m_BroadCrestedWeirElement.CalculateSubmergenceFactor(this.CrestSurfaceType, this.TailwaterElevation, this.HeadwaterElevation, this.CrestElevation);
				}
				return m_SubmergenceFactor;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).SubmergenceFactorField.SetValue(Id, value); }
		}

		public double AdjustedWeirCoefficient
		{
			get
			{
				if (Double.IsNaN(m_AdjustedWeirCoefficient))
				{
					// Discharge and CrestLength use this adjusted value rather than
					// WeirCoefficient directly.
					this.AdjustedWeirCoefficient = m_AdjustedWeirCoefficient = m_BroadCrestedWeirElement.CalculateAdjustedWeirCoefficient(this.WeirCoefficient, this.SubmergenceFactor);
				}
				return m_AdjustedWeirCoefficient;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).AdjustedWeirCoefficientField.SetValue(Id, value); }
		}

		public double FlowArea
		{
			get
			{
				if (Double.IsNaN(m_FlowArea))
				{
					// Computed from the same two inputs that WettedPerimeter uses.
					this.FlowArea = m_FlowArea = m_BroadCrestedWeirElement.CalculateFlowArea(this.HeadwaterHeightAboveCrest, this.CrestLength);
				}
				return m_FlowArea;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value); }
		}

		public double Velocity
		{
			get
			{
				if (Double.IsNaN(m_Velocity))
				{
					// Reading Discharge here can trigger its validation and calculation in a
					// discharge solve if that has not run yet.
					this.Velocity = m_Velocity = m_BroadCrestedWeirElement.CalculateVelocity(this.FlowArea, this.Discharge);
				}
				return m_Velocity;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).VelocityField.SetValue(Id, value); }
		}

		public double WettedPerimeter
		{
			get
			{
				if (Double.IsNaN(m_WettedPerimeter))
				{
					this.WettedPerimeter = m_WettedPerimeter = m_BroadCrestedWeirElement.CalculateWettedPerimeter(this.HeadwaterHeightAboveCrest, this.CrestLength);
				}
				return m_WettedPerimeter;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value); }
		}

		public double TopWidth
		{
			get
			{
				if (Double.IsNaN(m_TopWidth))
				{
					// Top width depends only on crest length.
					this.TopWidth = m_TopWidth = m_BroadCrestedWeirElement.CalculateTopWidth(this.CrestLength);
				}
				return m_TopWidth;
			}
			set { ((BroadCrestedWeirWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value); }
		}
		#endregion //Discharge Properties

		#region Common Properties

		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			// Fixed to Mannings; assignments are discarded, so callers cannot change it on this
			// worksheet type.
			get { return SelectedFrictionMethod.Mannings; }
			set { }
		}
		
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				// Rebuilds from storage on every read after clearing the shared list, so a list
				// reference kept from an earlier read changes with it.
				m_RatingTableSetupCollection.Clear();
				// Each stored row becomes one RatingTableSetupElement, with all four columns
				// unboxed as doubles, FieldID included.
				ICollectionFieldListManager listMan = (ICollectionFieldListManager)((BroadCrestedWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(this.Id);
				for (int i = 0; i < listMan.Count; i++)
				{
					RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();
					ratingTableSetupElement.FieldID = (double)listMan.Field("FieldID").GetValue(i);
					ratingTableSetupElement.Minimum = (double)listMan.Field("Minimum").GetValue(i);
					ratingTableSetupElement.Maximum = (double)listMan.Field("Maximum").GetValue(i);
					ratingTableSetupElement.Increment = (double)listMan.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(ratingTableSetupElement);
				}
				return m_RatingTableSetupCollection;
			}
			set
			{
				// The caller's list becomes the cache object, so the next read of this property
				// clears and refills that same list.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager listManager = (ICollectionFieldListManager)((BroadCrestedWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(this.Id);

				// Rows are removed one at a time from index 0 until none remain, so the stored
				// list ends up holding exactly the rows of the new collection.
				while (listManager.Count != 0)
				{
					listManager.Delete(0);
				}

				IEditField FieldIDField = ((IEditField)listManager.Field("FieldID"));
				IEditField MinimumField = ((IEditField)listManager.Field("Minimum"));
				IEditField MaximumField = ((IEditField)listManager.Field("Maximum"));
				IEditField IncrementField = ((IEditField)listManager.Field("Increment"));

				// Each element must be a RatingTableSetupElement or the cast throws; Add returns
				// the index of the new row that the four columns are written at.
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{
					int index = listManager.Add();
					FieldIDField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					MinimumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					MaximumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					IncrementField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}
			((BroadCrestedWeirWorksheetElementManager) Manager).RatingTableSetupField.SetValue(this.Id, listManager);
			}
		}

		#endregion //Common Properties
	}
}
