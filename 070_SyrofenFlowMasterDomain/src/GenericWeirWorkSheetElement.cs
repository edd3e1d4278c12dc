/*
 * Presents one generic weir worksheet row as a set of lazily evaluated double properties, backed
 * by fields in GenericWeirWorksheetElementManager and keyed by the element's Id. The first read of
 * a value either loads it from the manager's stored field or, when WorksheetSolveFor names that
 * quantity, computes it with a GenericWeirElement and writes the result back through the property
 * setter. Derived quantities such as head above crest, flow area and velocity are always computed,
 * pulling their inputs through the other getters, so one read can set off a chain of loads and
 * calculations. Solve reads the outputs to drive that chain. Rating table setup rows are converted
 * between an ArrayList of RatingTableSetupElement and the manager's collection field.
 */
namespace Syrofen.FlowMaster.Domain
{
    #region Using Directives

    using System;
    using System.Collections;
    using Syrofen.Hydraulics.WeirElements;
    #endregion

    public class GenericWeirWorksheetElement : WorksheetElement
    {
        #region Class Member Variable Declarations

        /// <summary>
        /// Performs every calculation the getters below need; one instance is created per element
        /// in the constructor.
        /// </summary>
        GenericWeirElement m_GenericWeirElement;
        /// <summary>
        /// NaN in a cache field means not yet loaded or computed; a getter keeps trying while its
        /// field is NaN, so a stored or calculated NaN is fetched again on every read.
        /// </summary>
        double m_Discharge = double.NaN;
        double m_HeadwaterElevation = double.NaN;
        double m_CrestElevation = double.NaN;
        double m_WeirCoefficient = double.NaN;
        double m_CrestLength = double.NaN;
        double m_HeadwaterHeightAboveCrest = double.NaN;
        double m_FlowArea = double.NaN;
        double m_Velocity = double.NaN;
        double m_WettedPerimeter = double.NaN;
        double m_TopWidth = double.NaN;
        /// <summary>
        /// The RatingTableSetupCollection getter clears and refills this same instance, and its
        /// setter replaces it with the caller's list.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();
        #endregion //Class Member Variable Declarations
        #region Constructor

        public GenericWeirWorksheetElement(int id, 
                                Syrofen.Domain.IModelingElementManager manager, 
           Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker dataBroker) 
           : base (id, manager, dataBroker)
        {
            m_GenericWeirElement = 
                            new Syrofen.Hydraulics.WeirElements.GenericWeirElement();
                            
        }

        #endregion // Constructor
        #region Methods: Actions
        public override void Solve()
        {
            base.Solve();

            // The local is thrown away; each read only forces a getter to load or compute its
            // value and, for solved or derived quantities, write it back to the manager fields.
            // Velocity also pulls in FlowArea and HeadwaterHeightAboveCrest, so those are stored
            // too although they are not read here. Each getter fetches its own inputs, so this
            // sequence need not follow dependency order.
            double d;
            d = this.Discharge;

            d = this.HeadwaterElevation;
            
            d = this.CrestElevation;
            
            d = this.WeirCoefficient;
            
            d = this.CrestLength;
            
            d = this.Velocity;
            
            d = this.WettedPerimeter;
            
            d = this.TopWidth;
        }
        #endregion        
        #region Accessors: Properties

        public double Discharge
        {
            get
            {
                if (Double.IsNaN(m_Discharge))
                {
                    // Only the quantity chosen by WorksheetSolveFor is calculated. For example,
                    // with Discharge chosen, this reads WeirCoefficient, CrestLength and
                    // HeadwaterHeightAboveCrest, the last of which loads HeadwaterElevation and
                    // CrestElevation from the store. The result is then saved through the setter.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        Discharge = m_Discharge = m_GenericWeirElement.CalculateDischarge(
                            WeirCoefficient, CrestLength, HeadwaterHeightAboveCrest);
                    }
                    else
                    {
                        // Otherwise the value comes from the manager field; the cast unboxes, so
                        // the stored object must be a double.
                        m_Discharge = (double)(((GenericWeirWorksheetElementManager)Manager).DischargeField.GetValue(Id));
                    }
                }
                return m_Discharge;
            }
            // The setter writes only to the manager field and leaves m_Discharge unchanged; the
            // same holds for every property setter below.
            set
            { ((GenericWeirWorksheetElementManager)Manager).DischargeField.SetValue(Id, value); }
        }

        public double HeadwaterElevation
        {
            get
            {
                if (Double.IsNaN(m_HeadwaterElevation))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
                    {
                        // CrestElevation, Discharge, WeirCoefficient and CrestLength all load
                        // stored inputs here, because only one quantity can be the solve target.
                        HeadwaterElevation = m_HeadwaterElevation =
                            m_GenericWeirElement.CalculateHeadwaterElevation(
                            CrestElevation,
                            Discharge,
                            WeirCoefficient,
                            CrestLength);
                    }
                    else
                    {
                        m_HeadwaterElevation = (double)(((GenericWeirWorksheetElementManager)Manager).HeadwaterElevationField.GetValue(Id));
                    }
                }
                return m_HeadwaterElevation;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).HeadwaterElevationField.SetValue(Id, value); }
        }

        public double CrestElevation
        {
            get
            {
                if (Double.IsNaN(m_CrestElevation))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
                    {
                        // Mirrors the headwater case, with HeadwaterElevation taken as an input
                        // instead.
                        CrestElevation = m_CrestElevation = m_GenericWeirElement.CalculateCrestElevation
                            (HeadwaterElevation, Discharge, WeirCoefficient, CrestLength);
                    }
                    else
                    {
                        m_CrestElevation = (double)(((GenericWeirWorksheetElementManager)Manager).CrestElevationField.GetValue(Id));
                    }
                }
                return m_CrestElevation;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).CrestElevationField.SetValue(Id, value); }
        }

        public double WeirCoefficient
        {
            get
            {
                if (Double.IsNaN(m_WeirCoefficient))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.WeirCoefficient)
                    {
                        // Takes HeadwaterHeightAboveCrest, which is derived from the two
                        // elevations, rather than the elevations themselves.
                        WeirCoefficient = m_WeirCoefficient =
                            m_GenericWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, HeadwaterHeightAboveCrest) ;
                    }
                    else
                    {
                        m_WeirCoefficient = (double)(((GenericWeirWorksheetElementManager)Manager).WeirCoefficientField.GetValue(Id));
                    }
                }
                return m_WeirCoefficient;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).WeirCoefficientField.SetValue(Id, value); }
        }

        public double CrestLength
        {
            get
            {
                // This getter has no NaN check, unlike the others. Every read either recomputes
                // the crest length or rereads the manager field, and m_CrestLength holds only the
                // latest result.
                if (WorksheetSolveFor == WorksheetSolveFor.CrestLength)
                {
                    CrestLength = m_CrestLength = m_GenericWeirElement.CalculateCrestLength(Discharge,
                        WeirCoefficient, HeadwaterHeightAboveCrest);
                }
                else
                {
                    m_CrestLength = (double)(((GenericWeirWorksheetElementManager)Manager).CrestLengthField.GetValue(Id));
                }
                return m_CrestLength;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).CrestLengthField.SetValue(Id, value);}
        }

        public double HeadwaterHeightAboveCrest
        {
            get
            {
                if (Double.IsNaN(m_HeadwaterHeightAboveCrest))
                {
                    // This value is always derived, whatever WorksheetSolveFor says: it comes from
                    // the headwater and crest elevations and is saved to its manager field on
                    // first read.
                    HeadwaterHeightAboveCrest = m_HeadwaterHeightAboveCrest =
                        m_GenericWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
                }
                return m_HeadwaterHeightAboveCrest;

            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).HeadwaterHeightAboveCrestField.SetValue(Id, value); }
        }

        public double FlowArea
        {
            get
            {
                if (Double.IsNaN(m_FlowArea))
                {
                    // Reading FlowArea can trigger the head calculation first.
                    FlowArea = m_FlowArea = m_GenericWeirElement.CalculateFlowArea(
                            HeadwaterHeightAboveCrest, CrestLength);
                }
                return m_FlowArea;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value); }
        }

        public double Velocity
        {
            get
            {
                if (Double.IsNaN(m_Velocity))
                {
                    // When Discharge is the solve target, this read can start the whole discharge
                    // calculation.
                    Velocity = m_Velocity = m_GenericWeirElement.CalculateVelocity (FlowArea, Discharge);
                }
                return m_Velocity;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).VelocityField.SetValue(Id, value); }
        }

        public double WettedPerimeter
        {
            get
            {
                if (Double.IsNaN(m_WettedPerimeter))
                {
                    // Uses the two elevations directly rather than the cached head above crest.
                    WettedPerimeter = m_WettedPerimeter =
                        m_GenericWeirElement.CalculateWettedPerimeter(
                        HeadwaterElevation, 
                        CrestElevation, 
                        CrestLength);
                }
                return m_WettedPerimeter;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value); }
        }

        public double TopWidth
        {
            get
            {
                if (Double.IsNaN(m_TopWidth))
                {
                    // CrestLength is reread or recomputed on each call, but TopWidth is cached
                    // after its first read.
                    TopWidth = m_TopWidth = m_GenericWeirElement.CalculateTopWidth(CrestLength);
                }
                return m_TopWidth;
            }
            set
            { ((GenericWeirWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value); }
        }

        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                // The value is fixed at Mannings, and the setter discards whatever is assigned.
                return SelectedFrictionMethod.Mannings;
            }
            set
            {
            }
        }

        public override System.Collections.ArrayList RatingTableSetupCollection
        {
            get
            {
                // The same ArrayList is cleared and refilled on each read, so a list returned
                // earlier changes along with it.
                m_RatingTableSetupCollection.Clear(); ;

                // The stored value must be an ICollectionFieldListManager; otherwise the as-cast
                // yields null and Count throws.
                Syrofen.Domain.ICollectionFieldListManager processedListManager = 
                    ((GenericWeirWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id) as
                    Syrofen.Domain.ICollectionFieldListManager;

                for (int i = 0; i < processedListManager.Count; i++)
                {
                    Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement ratingTableSetupElement =
                        new Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement();

                    // Each column value is unboxed to double, so the stored row values must be
                    // doubles.
                    ratingTableSetupElement.FieldID = (double)processedListManager.Field("FieldID").GetValue(i);
                    ratingTableSetupElement.Minimum = (double)processedListManager.Field("Minimum").GetValue(i);
                    ratingTableSetupElement.Maximum = (double)processedListManager.Field("Maximum").GetValue(i);
                    ratingTableSetupElement.Increment = (double)processedListManager.Field("Increment").GetValue(i);

                    this.m_RatingTableSetupCollection.Add(ratingTableSetupElement);
                }
                return this.m_RatingTableSetupCollection;
            }
            set
            {
                // The caller's list is kept by reference, so the next read of the getter clears
                // and refills that same list.
                this.m_RatingTableSetupCollection = value;
                Syrofen.Domain.ICollectionFieldListManager listManager = 
                    ((GenericWeirWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id) as
                    Syrofen.Domain.ICollectionFieldListManager;

                // Delete manager contents
                while (listManager.Count != 0)
                {
                    // Deleting index 0 until Count is zero empties the list however the remaining
                    // indices shift.
                    listManager.Delete(0);
                }

                // Column handles are looked up once before the loop; the names match the four
                // columns the getter reads.
                Syrofen.Support.Support.IEditField editFieldID = (Syrofen.Support.Support.IEditField)listManager.Field("FieldID");
                Syrofen.Support.Support.IEditField editFieldMinimum = (Syrofen.Support.Support.IEditField)listManager.Field("Minimum");
                Syrofen.Support.Support.IEditField editFieldMaximum = (Syrofen.Support.Support.IEditField)listManager.Field("Maximum");
                Syrofen.Support.Support.IEditField editFieldIncrement = (Syrofen.Support.Support.IEditField)listManager.Field("Increment");

                for (int i = 0; i < this.m_RatingTableSetupCollection.Count; i++)
                {
                    // Writes go to the index j returned by Add, not to i. Each item must be a
                    // RatingTableSetupElement, or the cast throws.
                    int j = listManager.Add();
                    editFieldID.SetValue(j, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).FieldID);
                    editFieldMinimum.SetValue(j, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Minimum);
                    editFieldMaximum.SetValue(j, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Maximum);
                    editFieldIncrement.SetValue(j, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)this.m_RatingTableSetupCollection[i]).Increment);
                }
                ((GenericWeirWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(Id, listManager);
            }
        }
        #endregion

    }
}
