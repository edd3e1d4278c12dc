/*
 * Represents one V-notch weir worksheet and solves it lazily. Each hydraulic property getter
 * returns its cached value if it has one. Otherwise it either computes the value through a
 * SharpCrestedVNotchWeirElement or loads it from the matching field of the
 * VNotchWeirWorksheetElementManager for this element's Id. Only the property selected by
 * WorksheetSolveFor is calculated from the others, while flow area, velocity, wetted perimeter,
 * top width and the heights above crest are always derived. Calculated values are written back to
 * the manager through the property setters, and Solve reads the properties so that every result is
 * produced and stored.
 */
using System;
using System.Collections;
using Syrofen.Support;
using Syrofen.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain
{
		/// <summary>
		/// Every property and the rating table code cast Manager to
		/// VNotchWeirWorksheetElementManager, so an instance only works with a manager of that
		/// type, such as the one whose NewModelingElement creates it.
		/// </summary>
		public class VNotchWeirWorksheetElement : WorksheetElement
		{

				/// <summary>
				/// Per-property caches, where NaN means not yet resolved, so the next read computes
				/// or loads the value. Nothing shown sets them back to NaN, so once a value is
				/// resolved, later reads return it without touching the field.
				/// </summary>
				double m_Discharge = double.NaN;

				double m_HeadwaterElevation = double.NaN;

				double m_CrestElevation = double.NaN;

				double m_TailwaterElevation = double.NaN;

				double m_VNotchWeirCoefficient = double.NaN;

				double m_Angle = double.NaN;

				double m_HeadwaterHeightAboveCrest = double.NaN;

				double m_TailwaterHeightAboveCrest = double.NaN;

				double m_FlowArea = double.NaN;

				double m_Velocity = double.NaN;

				double m_WettedPerimeter = double.NaN;

				double m_TopWidth = double.NaN;

				/// <summary>
				/// Performs the weir calculations; every computed property delegates to it, passing
				/// the other properties as arguments.
				/// </summary>
				SharpCrestedVNotchWeirElement m_VNotchWeirElement = new SharpCrestedVNotchWeirElement();

				/// <summary>
				/// List returned by RatingTableSetupCollection; the getter clears and refills this
				/// same instance on each read.
				/// </summary>
				ArrayList m_RatingTableSetupCollection = new ArrayList();


				/// <summary>
				/// Passes the id, manager and data broker to the base class; all hydraulic values
				/// start unresolved as NaN.
				/// </summary>
				public VNotchWeirWorksheetElement(int id, IModelingElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
				{
				}


				public override void Solve()
				{
						// The base solve runs before any property of this class is read.
						base.Solve();

						// Reading each property runs its getter, which resolves the value by
						// calculation or load and stores calculated values through the setter.
						// Velocity, WettedPerimeter and TopWidth read HeadwaterHeightAboveCrest
						// and FlowArea, so those are resolved here as well even though they are
						// not read directly.
						double tempDischarge = Discharge;
						double tempHeadwaterElevation = HeadwaterElevation;
						double tempCrestElevation = CrestElevation;
						double tempTailwaterElevation = TailwaterElevation;
						double tempVNotchWeirCoefficient = VNotchWeirCoefficient;
						double tempAngle = Angle;
						double tempVelocity = Velocity;
						double tempTailwaterHeightAboveCrest = TailwaterHeightAboveCrest;
						double tempWettedPerimeter = WettedPerimeter;
						double tempTopWidth = TopWidth;
				}

				/// <summary>
				/// Provides access to the DischargeField and a value is expected to be returned as
				/// Double.  
				/// </summary>
				public double Discharge
				{
						get
						{
								if (Double.IsNaN(m_Discharge))
								{
										// Only the value selected by WorksheetSolveFor is
										// calculated. The inputs it reads each take their own else
										// branch and load from storage, so the chain does not come
										// back into this getter. For example, with
										// WorksheetSolveFor.Discharge the call reads
										// VNotchWeirCoefficient, HeadwaterElevation,
										// CrestElevation, TailwaterElevation and Angle, and each
										// of these loads its field value for this Id.
										if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
										{
												// Assigns both the cache and the property, whose
												// setter writes the result to DischargeField so the
												// calculated value is persisted for this Id.
												Discharge = m_Discharge = m_VNotchWeirElement.CalculateDischarge(VNotchWeirCoefficient, HeadwaterElevation, CrestElevation, TailwaterElevation, Angle);
										}
										else
										{
												// The unboxing cast needs the stored value to be a
												// boxed double; any other value, including null,
												// throws.
												m_Discharge = (Double)((VNotchWeirWorksheetElementManager)Manager).DischargeField.GetValue(Id);
										}
								}
								return m_Discharge;
						}
						// Writes only the stored field for this Id; the m_Discharge cache read by
						// the getter is not changed here.
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the HeadwaterElevationField and a value is expected to be returned
				/// as Double.  
				/// </summary>
				public double HeadwaterElevation
				{
						get
						{
								if (Double.IsNaN(m_HeadwaterElevation))
								{
										if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
										{
												// Headwater is solved from discharge, coefficient,
												// angle, crest and tailwater, which all load from
												// their fields in this mode.
												HeadwaterElevation = m_HeadwaterElevation = m_VNotchWeirElement.CalculateHeadwaterElevation(Discharge, VNotchWeirCoefficient, Angle, CrestElevation, TailwaterElevation);
										}
										else
										{
												m_HeadwaterElevation = (Double)((VNotchWeirWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
										}
								}
								return m_HeadwaterElevation;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the CrestElevationField and a value is expected to be returned as
				/// Double.  
				/// </summary>
				public double CrestElevation
				{
						get
						{
								if (Double.IsNaN(m_CrestElevation))
								{
										if (WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
										{
												CrestElevation = m_CrestElevation = m_VNotchWeirElement.CalculateCrestElevation(Discharge, VNotchWeirCoefficient, Angle, HeadwaterElevation, TailwaterElevation);
										}
										else
										{
												m_CrestElevation = (Double)((VNotchWeirWorksheetElementManager)Manager).CrestElevationField.GetValue(Id);
										}
								}
								return m_CrestElevation;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).CrestElevationField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the VNotchWeirCoefficientField and a value is expected to be returned
				/// as Double.  
				/// </summary>
				public double VNotchWeirCoefficient
				{
						get
						{
								if (Double.IsNaN(m_VNotchWeirCoefficient))
								{
										// The coefficient is solved when WorksheetSolveFor is
										// VNotchWeirRoughness.
										if (WorksheetSolveFor == WorksheetSolveFor.VNotchWeirRoughness)
										{
												VNotchWeirCoefficient = m_VNotchWeirCoefficient = m_VNotchWeirElement.CalculateVNotchWeirCoefficient(Discharge, HeadwaterElevation, CrestElevation, TailwaterElevation, Angle);
										}
										else
										{
												m_VNotchWeirCoefficient = (Double)((VNotchWeirWorksheetElementManager)Manager).VNotchWeirCoefficientField.GetValue(Id);
										}
								}
								return m_VNotchWeirCoefficient;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).VNotchWeirCoefficientField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the TailwaterElevationField and a value is expected to be returned as
				/// Double.  
				/// </summary>
				public double TailwaterElevation
				{
						get
						{
								// Tailwater elevation has no solve-for case: it is always an input
								// loaded from its field.
								if (Double.IsNaN(m_TailwaterElevation))
								{
										m_TailwaterElevation = (Double)((VNotchWeirWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);
								}
								return m_TailwaterElevation;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the AngleField and a value is expected to be returned as Double.  
				/// </summary>
				public double Angle
				{
						get
						{
								if (Double.IsNaN(m_Angle))
								{
										if (WorksheetSolveFor == WorksheetSolveFor.Angle)
										{
												// In this call tailwater comes before crest in the
												// argument order, unlike the headwater and crest
												// calculations.
												Angle = m_Angle = m_VNotchWeirElement.CalculateNotchAngle(Discharge, VNotchWeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestElevation);
										}
										else
										{
												m_Angle = (Double)((VNotchWeirWorksheetElementManager)Manager).AngleField.GetValue(Id);
										}
								}
								return m_Angle;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).AngleField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the HeadwaterHeightAboveCrestField and a value is expected to be
				/// returned as Double.  
				/// </summary>
				public double HeadwaterHeightAboveCrest
				{
						get
						{
								// Derived value with no solve-for check. When unresolved, it is
								// always calculated from HeadwaterElevation and CrestElevation and
								// never loaded from its own field, then the result is written to
								// that field through the setter.
								if (Double.IsNaN(m_HeadwaterHeightAboveCrest))
								{
										HeadwaterHeightAboveCrest = m_HeadwaterHeightAboveCrest = m_VNotchWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
								}
								return m_HeadwaterHeightAboveCrest;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).HeadwaterHeightAboveCrestField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the TailwaterHeightAboveCrestField and a value is expected to be
				/// returned as Double.  
				/// </summary>
				public double TailwaterHeightAboveCrest
				{
						get
						{
								if (Double.IsNaN(m_TailwaterHeightAboveCrest))
								{
										TailwaterHeightAboveCrest = m_TailwaterHeightAboveCrest = m_VNotchWeirElement.CalculateTailwaterHeightAboveCrest(TailwaterElevation, CrestElevation);
								}
								return m_TailwaterHeightAboveCrest;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).TailwaterHeightAboveCrestField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the FlowAreaField and a value is expected to be returned as Double.  
				/// </summary>
				public double FlowArea
				{
						get
						{
								if (Double.IsNaN(m_FlowArea))
								{
										// Depends on HeadwaterHeightAboveCrest and Angle, so
										// reading flow area first resolves both of them.
										FlowArea = m_FlowArea = m_VNotchWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest, Angle);
								}
								return m_FlowArea;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the VelocityField and a value is expected to be returned as Double.  
				/// </summary>
				public double Velocity
				{
						get
						{
								if (Double.IsNaN(m_Velocity))
								{
										// Computed from FlowArea and Discharge, so this pulls in
										// the whole chain of headwater, crest, angle and discharge
										// resolution.
										Velocity = m_Velocity = m_VNotchWeirElement.CalculateVelocity(FlowArea, Discharge);
								}
								return m_Velocity;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Provides access to the WettedPerimeterField and a value is expected to be returned as
				/// Double.  
				/// </summary>
				public double WettedPerimeter
				{
						get
						{
								if (Double.IsNaN(m_WettedPerimeter))
								{
										WettedPerimeter = m_WettedPerimeter = m_VNotchWeirElement.CalculateWettedPerimeter(HeadwaterHeightAboveCrest, Angle);
								}
								return m_WettedPerimeter;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Derived in the same way as WettedPerimeter from HeadwaterHeightAboveCrest and
				/// Angle, then stored in TopWidthField.
				/// </summary>
				public double TopWidth
				{
						get
						{
								if (Double.IsNaN(m_TopWidth))
								{
										TopWidth = m_TopWidth = m_VNotchWeirElement.CalculateTopWidth(HeadwaterHeightAboveCrest, Angle);
								}
								return m_TopWidth;
						}
						set
						{
								((VNotchWeirWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
						}
				}

				/// <summary>
				/// Access method for SelectedFrictionMethod property. 
				/// </summary>
				public override SelectedFrictionMethod SelectedFrictionMethod
				{
						get
						{
								// This worksheet type always reports Mannings.
								return SelectedFrictionMethod.Mannings;
						}
						// Assigned values are ignored, so the getter keeps returning Mannings.
						set
						{
						}
				}

				/// <summary>
				/// Access method for the rating table setup collection.
				/// </summary>
				public override ArrayList RatingTableSetupCollection
				{
						get
						{
								// Clearing before refilling makes the list match storage on each
								// read; any caller holding an earlier result sees it change.
								m_RatingTableSetupCollection.Clear();
								// The stored value is a row collection with FieldID, Minimum,
								// Maximum and Increment columns, and each row becomes one
								// RatingTableSetupElement in row order.
								ICollectionFieldListManager ratingTableSetupCollection = (ICollectionFieldListManager)((VNotchWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
								for (int i = 0; i < ratingTableSetupCollection.Count; i++)
								{
										RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();
										// Every column value, FieldID included, is unboxed as a
										// double.
										ratingTableSetupElement.FieldID = (double)ratingTableSetupCollection.Field("FieldID").GetValue(i);
										ratingTableSetupElement.Minimum = (double)ratingTableSetupCollection.Field("Minimum").GetValue(i);
										ratingTableSetupElement.Maximum = (double)ratingTableSetupCollection.Field("Maximum").GetValue(i);
										ratingTableSetupElement.Increment = (double)ratingTableSetupCollection.Field("Increment").GetValue(i);
										m_RatingTableSetupCollection.Add(ratingTableSetupElement);
								}
								return m_RatingTableSetupCollection;
						}
						set
						{
								// The caller's list becomes the member list, so a later get clears
								// and refills that same object.
								m_RatingTableSetupCollection = value;
								ICollectionFieldListManager ratingTableSetupCollection = (ICollectionFieldListManager)((VNotchWeirWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
								// Deleting row 0 until Count reaches zero empties the stored
								// collection first, so the rows are replaced rather than merged.
								while (ratingTableSetupCollection.Count != 0)
								{
										ratingTableSetupCollection.Delete(0);
								}
								IEditField fieldIDField = (IEditField)ratingTableSetupCollection.Field("FieldID");
								IEditField minimumField = (IEditField)ratingTableSetupCollection.Field("Minimum");
								IEditField maximumField = (IEditField)ratingTableSetupCollection.Field("Maximum");
								IEditField incrementField = (IEditField)ratingTableSetupCollection.Field("Increment");
								// Each item must be a RatingTableSetupElement or the cast throws.
								// Each item gets a new row, and the index returned by Add is used
								// for its four column writes.
								for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
								{
										int newIndex = ratingTableSetupCollection.Add();
										fieldIDField.SetValue(newIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
										minimumField.SetValue(newIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
										maximumField.SetValue(newIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
										incrementField.SetValue(newIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
								}
								((VNotchWeirWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableSetupCollection);
						}
				}
		}
}
