/*
 * Represents a curb inlet in sag as a worksheet element whose inputs and results are stored by Id
 * in fields of CurbInletInSagWorksheetElementManager. Each numeric property caches its value in a
 * private field that starts as NaN. On first read the property either loads the stored value or
 * computes it, and a computed value is written back through the setter. Depth, GutterDepression
 * and TotalDepression are always computed, and Spread or CurbOpeningLength is computed when
 * WorksheetSolveFor selects it; the calculations use a CurbInletInSag or ConventionalGutterSection
 * instance. Solve reads the results in a set order, so each computed value pulls in its inputs
 * through the same getters. Rating table rows are copied between an ArrayList and a collection
 * field list.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    /// <summary>
    /// Every property casts Manager to CurbInletInSagWorksheetElementManager, so the manager given
    /// to the constructor must be of that type or the first property access throws
    /// InvalidCastException.
    /// </summary>
    public class CurbInletInSagWorksheetElement : WorksheetElement
    {
        public CurbInletInSagWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        {
        }

        /// <summary>
        /// Reads each result property only for its side effect: a getter whose cache is NaN loads
        /// or computes the value and stores it in its field. ThroatInclineAngle comes first, so an
        /// out-of-range angle throws before any hydraulic calculation runs. A property already
        /// cached on this instance is not recomputed.
        /// </summary>
        public override void Solve()
        {
            double tempValue = ThroatInclineAngle;
            // In Spread mode this reads Depth, which reads CurbOpeningLength; in that mode
            // CurbOpeningLength is not the solved value, so it comes from its stored field.
            tempValue = Spread;
            // In CurbOpeningLength mode, Spread was already loaded from its field by the previous
            // line and is an input to CalculateLength.
            tempValue = CurbOpeningLength;
            // Depth has no stored-input path, so it is calculated here whatever WorksheetSolveFor
            // is, unless an earlier read already cached it.
            tempValue = Depth;
            tempValue = GutterDepression;
            tempValue = TotalDepression;
        }

        //Fields for read/write
        #region Properties

        private double m_Discharge = double.NaN;
        /// <summary>
        /// NaN marks an empty cache: the getter loads from DischargeField once per instance, and
        /// the setter updates the cache and the field together. The other numeric inputs below use
        /// the same pattern. A stored NaN leaves the cache empty, so it is reloaded on every read.
        /// The (double) cast unboxes, so the field must hold a boxed double.
        /// </summary>
        public double Discharge
        {
            get
            {
                if (double.IsNaN(m_Discharge))
                {
                    m_Discharge = (double) ((CurbInletInSagWorksheetElementManager) Manager).DischargeField.GetValue(Id);
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
                ((CurbInletInSagWorksheetElementManager) Manager).DischargeField.SetValue(Id, value);
            }
        }

        private double m_Spread = double.NaN;
        /// <summary>
        /// In Spread mode the spread is derived from Depth and the gutter geometry and saved
        /// through the setter; in any other mode it is read from SpreadField.
        /// </summary>
        public double Spread
        {
            get
            {
                if (double.IsNaN(m_Spread))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                    {
                        // Both checks must pass before the calculation; zero or a negative value
                        // throws with a localized message. Reading CurbOpeningLength here loads it
                        // from its field.
                        if (CurbOpeningLength <= 0)
                            throw new Exception(TextManager.Current["fmCurbOpeningLengthMustBeGreaterThanZero"]);

                        if (RoadCrossSlope <= 0)
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero"]);

                        // Assigning through the property rather than m_Spread also writes the
                        // result to SpreadField; the computed getters below do the same.
                        Spread = m_GutterSection.CalculateSpreadUsingDepth(Depth, LocalDepression,
                                                      LocalDepressionWidth, GutterCrossSlope,
                                                      RoadCrossSlope, GutterWidth);
                    }
                    else
                    {
                        m_Spread = (double) ((CurbInletInSagWorksheetElementManager) Manager).SpreadField.GetValue(Id);                        
                    }
                }
                return m_Spread;
            }
            set
            {
                m_Spread = value;
                ((CurbInletInSagWorksheetElementManager) Manager).SpreadField.SetValue(Id, value);
            }
        }

        private double m_GutterWidth = double.NaN;
        public double GutterWidth
        {
            get
            {
                if (double.IsNaN(m_GutterWidth))
                {
                    m_GutterWidth = (double) ((CurbInletInSagWorksheetElementManager) Manager).GutterWidthField.GetValue(Id);
                }
                return m_GutterWidth;
            }
            set
            {
                m_GutterWidth = value;
                ((CurbInletInSagWorksheetElementManager) Manager).GutterWidthField.SetValue(Id, value);
            }
        }

        private double m_GutterCrossSlope = double.NaN;
        public double GutterCrossSlope
        {
            get
            {
                if (double.IsNaN(m_GutterCrossSlope))
                {
                    m_GutterCrossSlope = (double) ((CurbInletInSagWorksheetElementManager) Manager).GutterCrossSlopeField.GetValue(Id);
                }
                return m_GutterCrossSlope;
            }
            set
            {
                m_GutterCrossSlope = value;
                ((CurbInletInSagWorksheetElementManager) Manager).GutterCrossSlopeField.SetValue(Id, value);
            }
        }

        private double m_RoadCrossSlope = double.NaN;
        public double RoadCrossSlope
        {
            get
            {
                if (double.IsNaN(m_RoadCrossSlope))
                {
                    m_RoadCrossSlope = (double) ((CurbInletInSagWorksheetElementManager) Manager).RoadCrossSlopeField.GetValue(Id);
                }
                return m_RoadCrossSlope;
            }
            set
            {
                m_RoadCrossSlope = value;
                ((CurbInletInSagWorksheetElementManager) Manager).RoadCrossSlopeField.SetValue(Id, value);
            }
        }

        private double m_CurbOpeningLength = double.NaN;
        /// <summary>
        /// In CurbOpeningLength mode the length is computed from Spread, Discharge and the inlet
        /// and gutter geometry, after checking that RoadCrossSlope is positive; otherwise it is
        /// read from CurbOpeningLengthField.
        /// </summary>
        public double CurbOpeningLength
        {
            get
            {
                if (double.IsNaN(m_CurbOpeningLength))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength)
                    {   
                        if (RoadCrossSlope <= 0)
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero"]);

                        // Spread is read from its field here, because this branch runs only when
                        // WorksheetSolveFor is not Spread.
                        CurbOpeningLength = m_CurbInletInSagElement.CalculateLength(Spread, LocalDepression, Discharge, OpeningHeight, 
                                                                    GutterDepression, LocalDepressionWidth, 
                                                                    GutterCrossSlope, RoadCrossSlope, GutterWidth,
                                                                    ThroatInclineAngle);
                    }
                    else
                    {
                        m_CurbOpeningLength = (double) ((CurbInletInSagWorksheetElementManager) Manager).CurbOpeningLengthField.GetValue(Id);
                    }
                }
                return m_CurbOpeningLength;
            }
            set
            {
                m_CurbOpeningLength = value;
                ((CurbInletInSagWorksheetElementManager) Manager).CurbOpeningLengthField.SetValue(Id, value);
            }
        }

        private double m_OpeningHeight = double.NaN;
        public double OpeningHeight
        {
            get
            {
                if (double.IsNaN(m_OpeningHeight))
                {
                    m_OpeningHeight = (double) ((CurbInletInSagWorksheetElementManager) Manager).OpeningHeightField.GetValue(Id);
                }
                return m_OpeningHeight;
            }
            set
            {
                m_OpeningHeight = value;
                ((CurbInletInSagWorksheetElementManager) Manager).OpeningHeightField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Not cached: each read goes to CurbThroatTypeField, so ThroatInclineAngle sees the
        /// current throat type whenever its own cache is empty.
        /// </summary>
        public CurbThroatType CurbThroatType
        {
            get
            {
                return (CurbThroatType) ((CurbInletInSagWorksheetElementManager) Manager).CurbThroatTypeField.GetValue(Id);
            }
            set
            {
                ((CurbInletInSagWorksheetElementManager) Manager).CurbThroatTypeField.SetValue(Id, value);
            }
        }

        private double m_LocalDepression = double.NaN;
        public double LocalDepression
        {
            get
            {
                if (double.IsNaN(m_LocalDepression))
                {
                    m_LocalDepression = (double)((CurbInletInSagWorksheetElementManager)Manager).LocalDepressionField.GetValue(Id);
                }
                return m_LocalDepression;
            }
            set
            {
                m_LocalDepression = value;
                ((CurbInletInSagWorksheetElementManager) Manager).LocalDepressionField.SetValue(Id, value);
            }
        }

        private double m_LocalDepressionWidth = double.NaN;
        public double LocalDepressionWidth
        {
            get
            {
                if (double.IsNaN(m_LocalDepressionWidth))
                {
                    m_LocalDepressionWidth = (double)((CurbInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.GetValue(Id);
                }
                return m_LocalDepressionWidth;
            }
            set
            {
                m_LocalDepressionWidth = value;
                ((CurbInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.SetValue(Id, value);
            }
        }

        private double m_ThroatInclineAngle = double.NaN;
        /// <summary>
        /// VERTICAL forces 90 and HORIZONTAL forces 0, and both are written into
        /// ThroatInclineAngleField through the setter. Any other throat type uses the stored angle.
        /// The result must lie in 0 to 90 inclusive: a stored 95 or -5 throws, while 0 and 90 pass.
        /// </summary>
        public double ThroatInclineAngle
        {
            get
            {
                if (double.IsNaN(m_ThroatInclineAngle))
                {
                    if (CurbThroatType == CurbThroatType.VERTICAL)
                        m_ThroatInclineAngle = ThroatInclineAngle = 90;
                    else if (CurbThroatType == CurbThroatType.HORIZONTAL)
                        m_ThroatInclineAngle = ThroatInclineAngle = 0;
                    else
                        m_ThroatInclineAngle = (double)((CurbInletInSagWorksheetElementManager) Manager).ThroatInclineAngleField.GetValue(Id);

                    if (m_ThroatInclineAngle < 0 || m_ThroatInclineAngle > 90)
                        throw new Exception(TextManager.Current["fmThroatInclineAngleShouldBeBetween0And90"]);
                }
                return m_ThroatInclineAngle;
            }
            set
            {
                m_ThroatInclineAngle = value;
                ((CurbInletInSagWorksheetElementManager) Manager).ThroatInclineAngleField.SetValue(Id, value);
            }
        }

        private double m_Depth = double.NaN;
        /// <summary>
        /// The setter writes DepthField, but the getter never reads that field back, so a new
        /// instance always recalculates depth.
        /// </summary>
        public double Depth
        {
            get
            {
                if (double.IsNaN(m_Depth))
                {
                    // In CurbOpeningLength mode, reading CurbOpeningLength here can start its own
                    // calculation before the depth is found.
                    Depth = m_CurbInletInSagElement.CalculateDepth(LocalDepression, Discharge, CurbOpeningLength, OpeningHeight, 
                                                                    GutterDepression, LocalDepressionWidth, GutterWidth, ThroatInclineAngle);
                }
                return m_Depth;
            }
            set
            {
                m_Depth = value;
                ((CurbInletInSagWorksheetElementManager) Manager).DepthField.SetValue(Id, value);
            }
        }

        private double m_GutterDepression = double.NaN;
        /// <summary>
        /// Derived only from the gutter and road cross slopes and the gutter width, then stored
        /// through the setter; it does not depend on WorksheetSolveFor.
        /// </summary>
        public double GutterDepression
        {
            get
            {
                if (double.IsNaN(m_GutterDepression))
                {                    
                    GutterDepression = m_GutterSection.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);  
                }
                return m_GutterDepression;
            }
            set
            {
                m_GutterDepression = value;
                ((CurbInletInSagWorksheetElementManager) Manager).GutterDepressionField.SetValue(Id, value);
            }
        }

        private double m_TotalDepression = double.NaN;
        public double TotalDepression
        {
            get
            {
                if (double.IsNaN(m_TotalDepression))
                {
                    // Reading GutterDepression here computes and caches it if it has not been read
                    // yet.
                    TotalDepression = m_CurbInletInSagElement.CalculateTotalDepression(LocalDepression, GutterDepression);
                }
                return m_TotalDepression;
            }
            set
            {
                m_TotalDepression = value;
                ((CurbInletInSagWorksheetElementManager) Manager).TotalDepressionField.SetValue(Id, value);
            }
        }
        #endregion

        /// <summary>
        /// Always reports Manning's method; values assigned are ignored.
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


        /// <summary>
        /// One calculator of each kind per element instance, used by the computing getters above.
        /// </summary>
        CurbInletInSag m_CurbInletInSagElement = new CurbInletInSag();
        ConventionalGutterSection m_GutterSection = new ConventionalGutterSection();

        ArrayList m_RatingTableSetupCollection = new ArrayList();
        /// <summary>
        /// The getter rebuilds the list on every read, one RatingTableSetupElement per row of
        /// RatingTableSetupField. It clears and refills the same ArrayList, so a list obtained
        /// earlier changes on the next read.
        /// </summary>
        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                m_RatingTableSetupCollection.Clear();

                ICollectionFieldListManager setuplist 
                    = (ICollectionFieldListManager) ((CurbInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);

                for (int i = 0; i < setuplist.Count; i++)
                {
                    RatingTableSetupElement rateSetup = new RatingTableSetupElement();
                    rateSetup.FieldID = (double) setuplist.Field("FieldID").GetValue(i);
                    rateSetup.Minimum = (double) setuplist.Field("Minimum").GetValue(i);
                    rateSetup.Maximum = (double) setuplist.Field("Maximum").GetValue(i);
                    rateSetup.Increment = (double) setuplist.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(rateSetup);
                }
                return m_RatingTableSetupCollection;
            }
            // The setter keeps the given list, deletes stored rows at index 0 until none remain,
            // then adds one row per item and writes the list manager back. Every item must be a
            // RatingTableSetupElement or the cast throws.
            set
            {
                m_RatingTableSetupCollection = value;
                ICollectionFieldListManager setuplist 
                    = (ICollectionFieldListManager) ((CurbInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                while (setuplist.Count != 0)             
                    setuplist.Delete(0);    
       

                IEditField m_fieldId =(IEditField) setuplist.Field("FieldID");
                IEditField m_minimum=(IEditField) setuplist.Field("Minimum");
                IEditField m_maximum= (IEditField) setuplist.Field("Maximum");
                IEditField m_increment= (IEditField)  setuplist.Field("Increment");

                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the new row's id, and the field values are set for that id
                    // rather than for the loop index.
                    int itemid=setuplist.Add();
                    m_fieldId.SetValue(itemid, ((RatingTableSetupElement) m_RatingTableSetupCollection[i]).FieldID);
                    m_minimum.SetValue(itemid, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    m_maximum.SetValue(itemid, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    m_increment.SetValue(itemid, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                ((CurbInletInSagWorksheetElementManager) Manager).RatingTableSetupField.SetValue(Id, setuplist);

            }
        }

        #region Misc

        /// <summary>
        /// Spread is the quantity solved for when no other choice has been made.
        /// </summary>
        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get
            {
                return WorksheetSolveFor.Spread;
            }
        }

        #endregion
    }
}
