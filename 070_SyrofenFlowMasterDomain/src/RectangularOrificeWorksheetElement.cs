/*
 * Exposes the inputs and results of a rectangular orifice worksheet as properties that read from
 * and write to the field store of the element's manager, keyed by this element's Id. Each value is
 * cached in a private field that starts as NaN. On the first get, the property either loads its
 * value from the store or, when it matches WorksheetSolveFor, computes it with a
 * RectangularOrificeElement from other properties and writes the result back through its setter.
 * Those inputs are themselves properties, so dependencies resolve recursively on demand and
 * callers need no particular read order. Solve runs the base solve and then reads the derived
 * properties so their values reach the store.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.OrificeElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Setters write only to the store and leave the cache untouched, so once a value has been read
	/// the getter keeps returning it. For example, after Discharge reads 3.0, setting it to 5.0
	/// stores 5.0 but the getter still returns 3.0. Nothing in this class sets a cache back to NaN.
	/// </summary>
	public class RectangularOrificeWorksheetElement : WorksheetElement
	{
		#region Private Members

		/// <summary>
		/// Performs every orifice calculation; each computed getter passes it the current values of
		/// the other properties.
		/// </summary>
		RectangularOrificeElement m_RectangularOrificeElement = new RectangularOrificeElement();
		/// <summary>
		/// NaN marks a value not yet loaded or computed. If the store itself holds NaN, the cache
		/// stays NaN and the value is fetched again on every get.
		/// </summary>
		double m_Discharge = double.NaN;
		double m_HeadwaterElevation = double.NaN;
		double m_CentroidElevation = double.NaN;
		double m_TailwaterElevation = double.NaN;
		double m_DischargeCoefficient = double.NaN;
		double m_OpeningWidth = double.NaN;
		double m_OpeningHeight = double.NaN;
		double m_HeadwaterHeightAboveCentroid = double.NaN;
		double m_TailwaterHeightAboveCentroid = double.NaN;
		double m_FlowArea = double.NaN;
		double m_Velocity = double.NaN;
		/// <summary>
		/// The getter clears and refills this instance; the setter replaces it with the caller's
		/// list.
		/// </summary>
		ArrayList m_RatingTableSetupCollection = new ArrayList();

		#endregion

		#region Constructors

		public RectangularOrificeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{ }

		#endregion

		#region Public Properties

		public double Discharge
		{
			get 
            {
                if (double.IsNaN(m_Discharge)) 
                {
                    // The chained assignment fills the cache and persists the result to the store
                    // in one step; the other solvable getters use the same pattern.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        Discharge = m_Discharge = m_RectangularOrificeElement.CalculateDischarge(DischargeCoefficient, FlowArea, HeadwaterElevation, TailwaterElevation, CentroidElevation);
                    }
                    else
                    {
                        // Unboxing cast: the stored value must be a boxed double, or the cast
                        // throws.
                        m_Discharge = (double)((RectangularOrificeWorksheetElementManager)Manager).DischargeField.GetValue(Id);
                    }
                }
                return m_Discharge; 
            }
			set { ((RectangularOrificeWorksheetElementManager)Manager).DischargeField.SetValue(Id, value); }
		}

		public double HeadwaterElevation
		{
			get
			{
                if (double.IsNaN(m_HeadwaterElevation))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
                    {
                        // When headwater is the target, FlowArea takes its else branch, so the
                        // area comes from the stored OpeningWidth and OpeningHeight.
                        HeadwaterElevation = m_HeadwaterElevation = m_RectangularOrificeElement.CalculateHeadwaterElevation(Discharge, DischargeCoefficient, FlowArea, TailwaterElevation, CentroidElevation );
                    }
                    else
                    {
                        m_HeadwaterElevation = (double)((RectangularOrificeWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id);
                    }
                }
                return m_HeadwaterElevation;
            }
			set{ ((RectangularOrificeWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value); }
		}


		public double CentroidElevation
		{
			get
			{
				if (double.IsNaN(m_CentroidElevation))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
                    {
                        CentroidElevation = m_CentroidElevation = m_RectangularOrificeElement.CalculateCentroidElevation(Discharge, DischargeCoefficient, FlowArea, HeadwaterElevation, TailwaterElevation);
                    }
                    else
                    {
                        m_CentroidElevation = (double)((RectangularOrificeWorksheetElementManager)Manager).CentroidElevationField.GetValue(Id);
                    }
                }
				return m_CentroidElevation; 
            }
			set { ((RectangularOrificeWorksheetElementManager)Manager).CentroidElevationField.SetValue(Id, value); }
		}

		public double TailwaterElevation
		{
			get 
			{
                // No WorksheetSolveFor case computes tailwater, so it is always loaded from the
                // store.
                if (double.IsNaN(m_TailwaterElevation))
                {
				    m_TailwaterElevation = (double)((RectangularOrificeWorksheetElementManager)Manager).TailwaterElevationField.GetValue(Id);
                }
				return m_TailwaterElevation; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).TailwaterElevationField.SetValue(Id, value); }
		}

		public double DischargeCoefficient
		{
			get
			{
                if (double.IsNaN(m_DischargeCoefficient))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
                    {
                        // This guard runs before the calculation. With headwater 12.0 and
                        // tailwater 12.0 the getter throws a localized message, and the cache
                        // stays NaN, so the next read checks again.
                        if (HeadwaterElevation <= TailwaterElevation)
                        {
                            throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveTailwaterElevation"]);
                        }

                        DischargeCoefficient = m_DischargeCoefficient = m_RectangularOrificeElement.CalculateDischargeCoefficient(Discharge, FlowArea, HeadwaterElevation, CentroidElevation, TailwaterElevation);
                    }
                    else
                    {
                        m_DischargeCoefficient = (double)((RectangularOrificeWorksheetElementManager)Manager).DischargeCoefficientField.GetValue(Id);
                    }
                }
                return m_DischargeCoefficient;
            }
			set { ((RectangularOrificeWorksheetElementManager)Manager).DischargeCoefficientField.SetValue(Id, value); }
		}

		public double OpeningWidth
		{
			get
			{
				if (double.IsNaN(m_OpeningWidth))
				{
                    if (WorksheetSolveFor == WorksheetSolveFor.OpeningWidth)
                    {
                        // While OpeningWidth is the target, FlowArea is derived from discharge,
                        // coefficient and elevations rather than from the opening, so this call
                        // does not loop back into OpeningWidth. OpeningHeight is read from the
                        // store.
                        OpeningWidth = m_OpeningWidth = m_RectangularOrificeElement.CalculateOpeningWidth(FlowArea, OpeningHeight);
                    }
                    else
                    {
                        m_OpeningWidth = (double)((RectangularOrificeWorksheetElementManager)Manager).OpeningWidthField.GetValue(Id);
                    }
				}
				return m_OpeningWidth; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).OpeningWidthField.SetValue(Id, value); }
		}

		public double OpeningHeight
		{
			get
			{
                if (double.IsNaN(m_OpeningHeight))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.OpeningHeight)
                    {
                        OpeningHeight = m_OpeningHeight = m_RectangularOrificeElement.CalculateOpeningHeight(FlowArea, OpeningWidth);
                    }
                    else
                    {
                        m_OpeningHeight = (double)((RectangularOrificeWorksheetElementManager)Manager).OpeningHeightField.GetValue(Id);
                    }
                }
				return m_OpeningHeight; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).OpeningHeightField.SetValue(Id, value); }
		}

		public double HeadwaterHeightAboveCentroid
		{
			get
			{
                // Always computed from the two elevations and never loaded, though the result is
                // still written to the store. The same holds for TailwaterHeightAboveCentroid and
                // Velocity.
                if (double.IsNaN(m_HeadwaterHeightAboveCentroid))
                {
                    HeadwaterHeightAboveCentroid = m_HeadwaterHeightAboveCentroid = m_RectangularOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
                }
				return m_HeadwaterHeightAboveCentroid; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).HeadwaterHeightAboveCentroidField.SetValue(Id, value); }
		}

		public double TailwaterHeightAboveCentroid
		{
			get
			{
                if (double.IsNaN(m_TailwaterHeightAboveCentroid))
                {
                    TailwaterHeightAboveCentroid = m_TailwaterHeightAboveCentroid = m_RectangularOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
                }
				return m_TailwaterHeightAboveCentroid; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).TailwaterHeightAboveCentroidField.SetValue(Id, value); }
		}

		public double FlowArea
		{
			get
			{
                if (double.IsNaN(m_FlowArea))
                {
                    // The branch must follow the solve target. If FlowArea used OpeningWidth while
                    // OpeningWidth was being solved, each getter would call the other with both
                    // caches still NaN and recurse without end. In every other mode, both opening
                    // dimensions are stored inputs.
                    if (WorksheetSolveFor == WorksheetSolveFor.OpeningHeight || WorksheetSolveFor == WorksheetSolveFor.OpeningWidth)
                    {
                        FlowArea = m_FlowArea = m_RectangularOrificeElement.CalculateFlowArea(Discharge, DischargeCoefficient, HeadwaterElevation, TailwaterElevation, CentroidElevation);
                    }
                    else
                    {
                        FlowArea = m_FlowArea = m_RectangularOrificeElement.CalculateFlowArea(OpeningWidth, OpeningHeight);
                    }
                }
				return m_FlowArea; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value); }
		}

		public double Velocity
		{
			get
			{
                if (double.IsNaN(m_Velocity))
                {
                    // Pulls in Discharge and FlowArea, solving whichever of them is the target.
                    Velocity = m_Velocity = m_RectangularOrificeElement.CalculateVelocity(Discharge, FlowArea);                    
                }
				return m_Velocity; 
			}
			set { ((RectangularOrificeWorksheetElementManager)Manager).VelocityField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// Gets or sets the rating table setup.
		/// </summary>
		/// <value>Rating Table Setup.</value>
		public override ArrayList RatingTableSetupCollection
		{
			get 
			{
				// The list is rebuilt from the store on every get. The same instance is returned
				// each time, so a caller holding an earlier result sees it cleared and refilled.
				m_RatingTableSetupCollection.Clear();
				// The stored field is a row list with FieldID, Minimum, Maximum and Increment
				// columns; each row becomes one RatingTableSetupElement, in row order.
				ICollectionFieldListManager ulrc = (ICollectionFieldListManager)((RectangularOrificeWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				for (int i = 0; i < ulrc.Count; i++)
				{
					RatingTableSetupElement rating = new RatingTableSetupElement();
					rating.FieldID = (double)ulrc.Field("FieldID").GetValue(i);
					rating.Minimum = (double)ulrc.Field("Minimum").GetValue(i);
					rating.Maximum = (double)ulrc.Field("Maximum").GetValue(i);
					rating.Increment = (double)ulrc.Field("Increment").GetValue(i);
					
					m_RatingTableSetupCollection.Add(rating);
				}

				return m_RatingTableSetupCollection; 
			}
			set 
			{
				// The caller's list becomes the cached instance, so the next get clears and
				// refills that same list object.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager lrc = (ICollectionFieldListManager)((RectangularOrificeWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				// All stored rows are deleted first, index 0 each time until none remain, so the
				// store mirrors the new list rather than adding to the old rows.
				while (lrc.Count != 0)
				{
					lrc.Delete(0);
				}
				IEditField nfr = (IEditField)lrc.Field("FieldID");
				IEditField sr = (IEditField)lrc.Field("Minimum");
				IEditField er = (IEditField)lrc.Field("Maximum");
				IEditField ir = (IEditField)lrc.Field("Increment");
				// Each item must be a RatingTableSetupElement, or the cast throws. Items are
				// appended in list order, one row each, at the index Add returns.
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{
					int j = lrc.Add();

					nfr.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					sr.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					er.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					ir.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}
				((RectangularOrificeWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, lrc);
			}
		}
		/// <summary>
		/// Gets or sets which method to use SelectedFriction details.
		/// </summary>
		/// <value>SelectedFriction Method.</value>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			// Fixed at Mannings; the setter discards any value.
			get { return SelectedFrictionMethod.Mannings; }
			set { }
		}


		#endregion

        #region Override Methods

        public override void Solve()
        {
            base.Solve();

            // Recalculate the calculated fields that the base class will not do.
            double headwaterHeightAboveCentroid = HeadwaterHeightAboveCentroid;
            double tailwaterHeightAboveCentroid = TailwaterHeightAboveCentroid;
            double flowArea = FlowArea;
            double velocity = Velocity;
            // DischargeCoefficient, OpeningWidth and OpeningHeight are computed only when they are
            // the solve target and are otherwise just loaded. Reading DischargeCoefficient can
            // throw when headwater is not above tailwater.
            double dischargeCoefficient = DischargeCoefficient;
            double openingWidth = OpeningWidth;
            // The locals only force the getters to run. Discharge and the headwater and centroid
            // elevations are not read directly, but Velocity and HeadwaterHeightAboveCentroid pull
            // them in.
            double openingHeight = OpeningHeight;
        }

        #endregion 
    }
}
