/*
 * Solves a sharp-crested rectangular weir worksheet for one unknown and exposes every weir
 * quantity as a lazily evaluated property. Each getter caches its value in a field that starts as
 * NaN, or -1 for the contraction count. On first read, the property picked by WorksheetSolveFor is
 * computed by the weir calculator from the other properties, and those are loaded from the
 * manager's fields for this Id. Derived quantities such as flow area and velocity are always
 * computed. Every computed value is written back through its setter into the manager, and Solve
 * reads each property so the whole dependency chain is evaluated and stored in one pass.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.FlowMaster.Domain.RatingElements;
using System.Collections;

namespace Syrofen.FlowMaster.Domain
{

	public class RectangularWeirWorksheetElement : WorksheetElement
	{
		/// <summary>
		/// Performs every weir calculation; each getter passes it the current values of the other
		/// properties as positional arguments.
		/// </summary>
		SharpCrestedRectangularWeirElement m_RectangularWeirElement = new SharpCrestedRectangularWeirElement();
		/// <summary>
		/// NaN marks a value not yet evaluated. Nothing in this class resets these caches, and
		/// setters write only to the manager, so after the first read a property keeps returning
		/// its cached value even if its stored field is changed later.
		/// </summary>
		double m_Discharge = Double.NaN;
		double m_HeadwaterElevation = Double.NaN;
		double m_CrestElevation = Double.NaN;
		double m_TailwaterElevation = Double.NaN;
		double m_WeirCoefficient = Double.NaN;
		double m_CrestLength = Double.NaN;
		/// <summary>
		/// An int has no NaN, so -1 marks "not yet read"; a stored negative count would be reloaded
		/// from the manager on every access.
		/// </summary>
		int m_NumberOfContractions = -1;
		double m_HeadwaterHeightAboveCrest = Double.NaN;
		double m_TailwaterHeightAboveCrest = Double.NaN;
		double m_FlowArea = Double.NaN;
		double m_Velocity = Double.NaN;
		double m_WettedPerimeter = Double.NaN;
		double m_TopWidth = Double.NaN;
		/// <summary>
		/// Reused list returned by RatingTableSetupCollection; each get replaces its contents.
		/// </summary>
		ArrayList m_RatingTableSetupCollection = new ArrayList();

		public RectangularWeirWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker) { }

		public override void Solve()
		{
			// Each read below runs that property's getter, which computes or loads the value and
			// caches it. HeadwaterHeightAboveCrest and FlowArea are reached through Velocity and
			// WettedPerimeter, and NumberOfContractions is read as an input to whichever property
			// is solved.
			base.Solve();
			double solve;
			solve =  Discharge;
			solve = HeadwaterElevation;
			solve = CrestElevation;
			solve = TailwaterElevation;
			solve = WeirCoefficient;
			solve = CrestLength;
			solve = Velocity;
			solve = TailwaterHeightAboveCrest;
			solve = WettedPerimeter;
			solve = TopWidth;
		}

		public double Discharge
		{
			get
			{
				if (Double.IsNaN(m_Discharge))
				{
					// Only the property matching WorksheetSolveFor is calculated and every other
					// one is loaded from storage, so a solve has a single unknown.
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						// These checks run before the calculation and throw a plain Exception. The
						// elevations read here come from storage because Discharge is the target.
						if (HeadwaterElevation < CrestElevation)
							throw new Exception("Headwater Elevation must be above Crest Elevation.");
						if (HeadwaterElevation < TailwaterElevation)
							throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
						// Limit on head over the crest: with CrestLength 3 and 2 contractions the
						// bound is 6*3/2 = 9, so a head of 10 throws. Zero contractions skips this
						// check.
						if (NumberOfContractions != 0 && HeadwaterHeightAboveCrest > 6*CrestLength/NumberOfContractions)
							throw new Exception("Headwater Elevation to Crest Length ratio not satisfied.");
						// The chained assignment fills the cache and, through the setter, stores
						// the result in the manager's Discharge field for this Id.
						Discharge = m_Discharge = m_RectangularWeirElement.CalculateDischarge(WeirCoefficient, CrestLength, NumberOfContractions, TailwaterElevation, HeadwaterElevation, CrestElevation);
					}
					else
					{
						// The stored object is unboxed with a cast, so the field must hold a
						// double or the cast throws.
						m_Discharge = (double)((RectangularWeirWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}
				return m_Discharge;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
		}

		public double HeadwaterElevation
		{
			get
			{
				if (Double.IsNaN(m_HeadwaterElevation))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
					{
						// When solving for headwater elevation, Discharge is not the target, so it
						// is loaded from storage here rather than calculated.
						HeadwaterElevation = m_HeadwaterElevation = m_RectangularWeirElement.CalculateHeadwaterElevation(Discharge, WeirCoefficient, CrestLength, NumberOfContractions, CrestElevation, TailwaterElevation);
					}
					else
					{
						m_HeadwaterElevation = (double)((RectangularWeirWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
					}
				}
				return m_HeadwaterElevation;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value);
			}
		}

		public double CrestElevation
		{
			get
			{
				if (Double.IsNaN(m_CrestElevation))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
					{
						CrestElevation = m_CrestElevation = m_RectangularWeirElement.CalculateCrestElevation(Discharge, WeirCoefficient, CrestLength, NumberOfContractions, HeadwaterElevation, TailwaterElevation);
					}
					else
					{
						m_CrestElevation = (double)((RectangularWeirWorksheetElementManager)Manager).CrestElevationField.GetValue(Id);
					}
				}
				return m_CrestElevation;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).CrestElevationField.SetValue(Id, value);
			}
		}

		public double TailwaterElevation
		{
			get
			{
				if (Double.IsNaN(m_TailwaterElevation))
				{
					// Tailwater elevation is never a solve target; it is always loaded from
					// storage.
					m_TailwaterElevation = (double)((RectangularWeirWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);
				}
				return m_TailwaterElevation;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value);
			}
		}

		public double WeirCoefficient
		{
			get
			{
				if (Double.IsNaN(m_WeirCoefficient))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.WeirCoefficient)
					{
						// The Calculate methods take their doubles in different orders, and they
						// are passed by position, so two swapped arguments still compile.
						WeirCoefficient = m_WeirCoefficient = m_RectangularWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, HeadwaterElevation, CrestElevation, TailwaterElevation, NumberOfContractions);
					}
					else
					{
						m_WeirCoefficient = (double)((RectangularWeirWorksheetElementManager)Manager).WeirCoefficientField.GetValue(Id);
					}
				}
				return m_WeirCoefficient;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).WeirCoefficientField.SetValue(Id, value);
			}
		}

		public double CrestLength
		{
			get
			{
				if (Double.IsNaN(m_CrestLength))
				{
					if (WorksheetSolveFor == WorksheetSolveFor.CrestLength)
					{
						CrestLength = m_CrestLength = m_RectangularWeirElement.CalculateCrestLength(Discharge, WeirCoefficient, HeadwaterElevation, CrestElevation, TailwaterElevation, NumberOfContractions);
					}
					else
					{
						m_CrestLength = (double)((RectangularWeirWorksheetElementManager)Manager).CrestLengthField.GetValue(Id);
					}
				}
				return m_CrestLength;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).CrestLengthField.SetValue(Id, value);
			}
		}

		public int NumberOfContractions
		{
			get
			{
				if (m_NumberOfContractions < 0)
				{
					// Like tailwater elevation, the count is only ever loaded, and it is unboxed
					// as an int.
					m_NumberOfContractions = (int)((RectangularWeirWorksheetElementManager)Manager).NumberOfContractionsField.GetValue(Id);
				}
				return m_NumberOfContractions;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).NumberOfContractionsField.SetValue(Id, value);
			}
		}
		
		public double HeadwaterHeightAboveCrest
		{
			get
			{
				if (Double.IsNaN(m_HeadwaterHeightAboveCrest))
				{
					// Derived quantities have no solve-for branch. They are always calculated from
					// the current inputs on first read and then stored, never loaded from the
					// manager.
					HeadwaterHeightAboveCrest = m_HeadwaterHeightAboveCrest = m_RectangularWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
				}
				return m_HeadwaterHeightAboveCrest;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).HeadwaterHeightAboveCrestField.SetValue(Id, value);
			}
		}
		
		public double TailwaterHeightAboveCrest
		{
			get
			{
				if (Double.IsNaN(m_TailwaterHeightAboveCrest))
				{
					TailwaterHeightAboveCrest = m_TailwaterHeightAboveCrest = m_RectangularWeirElement.CalculateTailwaterHeightAboveCrest(TailwaterElevation, CrestElevation);
				}
				return m_TailwaterHeightAboveCrest;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).TailwaterHeightAboveCrestField.SetValue(Id, value);
			}
		}
		
		public double FlowArea
		{
			get
			{
				if (Double.IsNaN(m_FlowArea))
				{
					// Velocity depends on FlowArea and Discharge, and FlowArea on
					// HeadwaterHeightAboveCrest and CrestLength, so reading Velocity evaluates
					// this whole chain.
					FlowArea = m_FlowArea = m_RectangularWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest, CrestLength);
				}
				return m_FlowArea;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
			}
		}
		
		public double Velocity
		{
			get
			{
				if (Double.IsNaN(m_Velocity))
				{
					Velocity = m_Velocity = m_RectangularWeirElement.CalculateVelocity(FlowArea, Discharge);
				}
				return m_Velocity;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
			}
		}
		
		public double WettedPerimeter
		{
			get
			{
				if (Double.IsNaN(m_WettedPerimeter))
				{
					WettedPerimeter = m_WettedPerimeter = m_RectangularWeirElement.CalculateWettedPerimeter(HeadwaterHeightAboveCrest, CrestLength);
				}
				return m_WettedPerimeter;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
			}
		}
		
		public double TopWidth
		{
			get
			{
				if (Double.IsNaN(m_TopWidth))
				{
					// Depends only on CrestLength, so it does not involve headwater at all.
					TopWidth = m_TopWidth = m_RectangularWeirElement.CalculateTopWidth(CrestLength);
				}
				return m_TopWidth;
			}
			set
			{
				((RectangularWeirWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
			}
		}

		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				// This worksheet always reports Manning's method and ignores any assignment.
				return SelectedFrictionMethod.Mannings;
			}
			set
			{
				return;
			}
		}
        
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				// The same ArrayList instance is cleared and refilled from the stored rows on
				// every read, so a reference a caller kept changes with the next read.
				m_RatingTableSetupCollection.Clear();
				// The field holds a row list. Each row's four columns are read by name and unboxed
				// as double.
				ICollectionFieldListManager lm = (ICollectionFieldListManager)((RectangularWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				for (int i = 0; i < lm.Count; i++)
				{
					RatingTableSetupElement r = new RatingTableSetupElement();
					r.FieldID = (double)lm.Field("FieldID").GetValue(i);
					r.Minimum = (double)lm.Field("Minimum").GetValue(i);
					r.Maximum = (double)lm.Field("Maximum").GetValue(i);
					r.Increment = (double)lm.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(r);
				}
				
				return m_RatingTableSetupCollection;
			}
			set
			{
				// The caller's list becomes the cached list, so the next get clears and refills
				// that same object.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager lm = (ICollectionFieldListManager)((RectangularWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

				// Deleting row 0 until Count reaches zero empties the stored rows before the new
				// ones are written.
				while (lm.Count != 0)
				{
					lm.Delete(0);
				}

				// Column fields are looked up once and reused for every added row.
				IEditField f_FieldID = (IEditField)lm.Field("FieldID");
				IEditField f_Minimum = (IEditField)lm.Field("Minimum");
				IEditField f_Maximum = (IEditField)lm.Field("Maximum");
				IEditField f_Increment = (IEditField)lm.Field("Increment");

				// Every element must be a RatingTableSetupElement or the cast throws. Each element
				// gets a fresh row, and Add returns that row's index.
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{
					int index = lm.Add();
					
					f_FieldID.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					f_Minimum.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					f_Maximum.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					f_Increment.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}

				((RectangularWeirWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, lm);
			}
		}
	}
}
