/*
 * Holds one Cipolletti weir worksheet's hydraulic values and works out the unknown one on demand.
 * Each double property caches in a NaN-initialised field; on first read it either computes through
 * the sharp-crested weir calculator or loads the stored value for this Id from the owning manager.
 * A computed result is also passed to the property's setter, which writes it into the manager's
 * field. WorksheetSolveFor picks which one of discharge, headwater elevation, crest elevation,
 * weir coefficient or crest length is computed; the others of that group are loaded, so the
 * getters' calls into each other end at stored values. Solve drives the whole chain by reading the
 * properties.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Every stored read and write casts Manager to CipollettiWeirWorksheetElementManager, so an
	/// element attached to any other manager type throws InvalidCastException on first access.
	/// </summary>
	public class CipollettiWeirWorksheetElement : WorksheetElement
	{
		/// <summary>
		/// All computed properties delegate here; the Calculate methods take their inputs in
		/// differing orders, so each call site must be checked against its method's own parameter
		/// list.
		/// </summary>
		private SharpCrestedCipollettiWeirElement m_CipollettiWeirElement = new SharpCrestedCipollettiWeirElement();
		
		/// <summary>
		/// NaN means not yet loaded or computed; once a field holds a number its getter returns it
		/// without consulting the manager again for the life of this instance.
		/// </summary>
		private double m_Discharge = double.NaN;
		private double m_HeadwaterElevation = double.NaN;
		private double m_CrestElevation = double.NaN;
		private double m_TailwaterElevation = double.NaN;
		private double m_WeirCoefficient = double.NaN;
		private double m_CrestLength = double.NaN;
		private double m_HeadwaterHeightAboveCrest = double.NaN;
		private double m_TailwaterHeightAboveCrest = double.NaN; 
		private double m_EqualSideSlopes = double.NaN;
		private double m_FlowArea = double.NaN;
		private double m_Velocity = double.NaN;
		private double m_WettedPerimeter = double.NaN;
		private double m_TopWidth = double.NaN;		

		/// <summary>
		/// Reused as the buffer for RatingTableSetupCollection: the getter clears and refills it,
		/// and the setter swaps in the caller's list.
		/// </summary>
		private ArrayList m_RatingTableSetupCollection = new ArrayList();		

		public CipollettiWeirWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
		{
		}

		#region Methods

		/// <summary>
		/// After base.Solve, reads each property only to trigger its lazy getter, which computes or
		/// loads the value and, for computed ones, persists it. FlowArea and
		/// HeadwaterHeightAboveCrest are not read directly but still get filled, because Velocity,
		/// WettedPerimeter and TopWidth read them.
		/// </summary>
		public override void Solve()
		{
			base.Solve();
			
			double tempResult = Discharge;
			tempResult = HeadwaterElevation;
			tempResult = CrestElevation;
			tempResult = TailwaterElevation;
			tempResult = WeirCoefficient;
			tempResult = CrestLength;
			tempResult = Velocity;
			tempResult = TailwaterHeightAboveCrest;
			tempResult = WettedPerimeter;
			tempResult = TopWidth;
			tempResult = EqualSideSlopes;
		}

		#endregion

		#region Properties

		public double Discharge
		{
			get 
			{ 
				// The elevation checks run only in Discharge solve mode, and headwater must be
				// strictly higher than both crest and tailwater: headwater 10.0 with crest 10.0
				// throws. The throw leaves m_Discharge NaN, so a later read repeats the checks.
				if (double.IsNaN(m_Discharge)) 
				{
					if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
					{
						if (HeadwaterElevation <= CrestElevation) 
						{
							throw new Exception("Headwater Elevation must be above Crest Elevation.");
						}
						if (HeadwaterElevation <= TailwaterElevation) 
						{
							throw new Exception("Headwater Elevation must be above Tailwater Elevation.");
						}
						// The chained assignment fills the cache and, through the setter, the
						// manager's DischargeField.
						Discharge = m_Discharge = m_CipollettiWeirElement.CalculateDischarge( WeirCoefficient, CrestLength, HeadwaterElevation, CrestElevation,TailwaterElevation);
					}
					else
					{
						// In every other mode discharge is an input; the stored object is unboxed
						// to double, so the field must hold a double.
						m_Discharge = (double)((CipollettiWeirWorksheetElementManager)Manager).DischargeField.GetValue(Id);
					}
				}
				return m_Discharge;
			}
			// Writes only the manager's field and leaves m_Discharge untouched, so an instance
			// that has already read a value keeps returning it.
			set { ((CipollettiWeirWorksheetElementManager)Manager).DischargeField.SetValue(Id, value); }
		}

		public double HeadwaterElevation
		{
			get
			{
				if (double.IsNaN(m_HeadwaterElevation)) 
				{
					if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
					{
						// The inputs read here are loaded rather than computed, because only
						// HeadwaterElevation matches the solve mode; Discharge, for example, takes
						// its stored branch.
						HeadwaterElevation = m_HeadwaterElevation = m_CipollettiWeirElement.CalculateHeadwaterElevation( Discharge, WeirCoefficient, CrestElevation, TailwaterElevation, CrestLength);
					}					
					else
					{
						m_HeadwaterElevation = (double)((CipollettiWeirWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
					}
				}
				return m_HeadwaterElevation;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value); }
		}

		public double TailwaterElevation
		{
			get
			{
				if (double.IsNaN(m_TailwaterElevation)) 
				{
					// Tailwater elevation has no solve mode; it is always an input read from
					// storage.
					m_TailwaterElevation = (double)((CipollettiWeirWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);					
				}
				return m_TailwaterElevation;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value); }
		}

		public double CrestElevation
		{
			get
			{
				if (double.IsNaN(m_CrestElevation)) 
				{					
					if (WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
					{
						CrestElevation = m_CrestElevation = m_CipollettiWeirElement.CalculateCrestElevation(Discharge, WeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestLength); 
					}
					else
					{
						m_CrestElevation = (double)((CipollettiWeirWorksheetElementManager)Manager).CrestElevationField.GetValue(Id);
					}
				}
				return m_CrestElevation;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).CrestElevationField.SetValue(Id, value); }
		}

		public double WeirCoefficient
		{
			get
			{
				if (double.IsNaN(m_WeirCoefficient)) 
				{
					if (WorksheetSolveFor == WorksheetSolveFor.WeirCoefficient)
					{
						// Arguments follow CalculateWeirCoefficient's order, with
						// HeadwaterElevation last, unlike the other Calculate calls.
						WeirCoefficient = m_WeirCoefficient = m_CipollettiWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, CrestElevation, TailwaterElevation, HeadwaterElevation);
					}
					else
					{
						m_WeirCoefficient = (double)((CipollettiWeirWorksheetElementManager)Manager).WeirCoefficientField.GetValue(Id);
					}
				}
				return m_WeirCoefficient;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).WeirCoefficientField.SetValue(Id, value); }
		}

		
		public double CrestLength
		{
			get
			{
				if (double.IsNaN(m_CrestLength)) 
				{
					if (WorksheetSolveFor == WorksheetSolveFor.CrestLength)
					{
						CrestLength = m_CrestLength = m_CipollettiWeirElement.CalculateCrestLength( Discharge, WeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestElevation); 
					}
					else
					{
						m_CrestLength = (double)((CipollettiWeirWorksheetElementManager)Manager).CrestLengthField.GetValue(Id);
					}
				}
				return m_CrestLength;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).CrestLengthField.SetValue(Id, value); }
		}
		
		public double HeadwaterHeightAboveCrest
		{
			get
			{
				if (double.IsNaN(m_HeadwaterHeightAboveCrest)) 
				{
					// Derived values are computed in every solve mode and never loaded from
					// storage, though the result is still written to the manager's field.
					HeadwaterHeightAboveCrest = m_HeadwaterHeightAboveCrest = m_CipollettiWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
				}
				return m_HeadwaterHeightAboveCrest;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).HeadwaterHeightAboveCrestField.SetValue(Id, value); }
		}

		public double TailwaterHeightAboveCrest
		{
			get
			{
				if (double.IsNaN(m_TailwaterHeightAboveCrest)) 
				{
					TailwaterHeightAboveCrest = m_TailwaterHeightAboveCrest = m_CipollettiWeirElement.CalculateTailwaterHeightAboveCrest(TailwaterElevation, CrestElevation);
				}
				return m_TailwaterHeightAboveCrest;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).TailwaterHeightAboveCrestField.SetValue(Id, value); }
		}

		public double EqualSideSlopes
		{
			get
			{
				if (double.IsNaN(m_EqualSideSlopes)) 
				{
					// A fixed 0.25 is used instead of any stored value; the setter still writes it
					// to EqualSideSlopesField.
					EqualSideSlopes = m_EqualSideSlopes = 0.25;
				}
				return m_EqualSideSlopes;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).EqualSideSlopesField.SetValue(Id, value); }
		}

		public double FlowArea
		{
			get
			{
				if (double.IsNaN(m_FlowArea)) 
				{
					// Reading FlowArea pulls in HeadwaterHeightAboveCrest, and through it both
					// elevations, before CrestLength.
					FlowArea = m_FlowArea = m_CipollettiWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest, CrestLength);
				}
				return m_FlowArea;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value); }
		}

		public double Velocity
		{
			get
			{
				if (double.IsNaN(m_Velocity)) 
				{
					// Combines FlowArea with Discharge, which outside Discharge solve mode is the
					// stored input rather than a computed value.
					Velocity = m_Velocity = m_CipollettiWeirElement.CalculateVelocity(FlowArea, Discharge);
				}
				return m_Velocity;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).VelocityField.SetValue(Id, value); }
		}

		public double WettedPerimeter
		{
			get
			{
				if (double.IsNaN(m_WettedPerimeter)) 
				{
					WettedPerimeter = m_WettedPerimeter = m_CipollettiWeirElement.CalculateWettedPerimeter(HeadwaterHeightAboveCrest, CrestLength);
				}
				return m_WettedPerimeter;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value); }
		}

		public double TopWidth
		{
			get
			{
				if (double.IsNaN(m_TopWidth)) 
				{
					TopWidth = m_TopWidth = m_CipollettiWeirElement.CalculateTopWidth(HeadwaterHeightAboveCrest, CrestLength);
				}
				return m_TopWidth;
			}
			set { ((CipollettiWeirWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value); }
		}
		public override SelectedFrictionMethod SelectedFrictionMethod
		{ 
			// The friction method is fixed to Mannings, and the empty setter discards whatever is
			// assigned.
			get {return SelectedFrictionMethod.Mannings;}  
			set{}
		}

		public override System.Collections.ArrayList RatingTableSetupCollection
		{
			// Replaces this Id's stored rating table rows: keeps a reference to the given list,
			// deletes the existing rows, appends one row per element, then writes the list manager
			// back to the field.
			set 
			{ 
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager ratingTableFields = (ICollectionFieldListManager)((CipollettiWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				while(ratingTableFields.Count!=0)
				{
					// Removing index 0 each pass, until Count reaches 0, clears every row without
					// tracking indexes that shift as rows move up.
					ratingTableFields.Delete(0);
				}
				IEditField fieldID       = (IEditField) ratingTableFields.Field("FieldID");
				IEditField minimum       = (IEditField) ratingTableFields.Field("Minimum");
				IEditField maximum       = (IEditField) ratingTableFields.Field("Maximum");
				IEditField increment     = (IEditField) ratingTableFields.Field("Increment");

				for(int i=0;i<m_RatingTableSetupCollection.Count;i++)
				{
					// Add returns the new record's index, which each column's SetValue uses to
					// address that row; every item must be a RatingTableSetupElement or the cast
					// throws.
					int newRecord = ratingTableFields.Add();
					fieldID.SetValue(newRecord, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					minimum.SetValue(newRecord, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					maximum.SetValue(newRecord, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					increment.SetValue(newRecord, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}
				((CipollettiWeirWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableFields);	
				
			}
			get 
			{
				// Rebuilds from storage on every read into the same ArrayList instance, so a list
				// returned earlier, or one passed to the setter, is cleared and refilled here.
				m_RatingTableSetupCollection.Clear();
				ICollectionFieldListManager ratingTableFields = (ICollectionFieldListManager)((CipollettiWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				for(int i=0;i<ratingTableFields.Count;i++)
				{
					RatingTableSetupElement newRatingTableSetupElement = new RatingTableSetupElement();
					// Each column value is unboxed to double, FieldID included, so the stored
					// values must be doubles.
					newRatingTableSetupElement.FieldID   = (double) ratingTableFields.Field("FieldID").GetValue(i);
					newRatingTableSetupElement.Minimum   = (double) ratingTableFields.Field("Minimum").GetValue(i);
					newRatingTableSetupElement.Maximum   = (double) ratingTableFields.Field("Maximum").GetValue(i);
					newRatingTableSetupElement.Increment = (double) ratingTableFields.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(newRatingTableSetupElement);
				}
				return m_RatingTableSetupCollection;
			}
		}

		#endregion  
	}
}
