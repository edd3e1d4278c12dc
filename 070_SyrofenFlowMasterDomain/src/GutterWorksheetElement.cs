/*
 * Exposes the inputs and results of a gutter flow worksheet as properties that load lazily. Each
 * numeric backing field starts as NaN, and the first read either fetches the value from a field of
 * the element's GutterWorksheetElementManager, keyed by Id, or computes it with a
 * ConventionalGutterSection and writes the result back through the property's setter.
 * WorksheetSolveFor decides whether Discharge or Spread is computed, and the other one is read as
 * input, which keeps the two from calling each other. Depth, FlowArea, GutterDepression and
 * Velocity are always computed from the inputs. Solve reads the result properties so the computed
 * values reach the manager, and rating table setup rows are copied between RatingTableSetupElement
 * objects and the manager's collection field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// A cached value stays for the life of the instance, since nothing in this class sets a
    /// backing field back to NaN.
    /// </summary>
    public class GutterWorksheetElement : WorksheetElement
    {
        #region Private Members

        /// <summary>
        /// Calculations class
        /// </summary>
        private ConventionalGutterSection m_GutterSection;

        /// <summary>
        /// NaN marks a value not yet loaded or computed. Every getter tests for it with
        /// Double.IsNaN, so a stored or computed value that is itself NaN is fetched or recomputed
        /// again on each read.
        /// </summary>
        private double m_ChannelSlope = Double.NaN;
        private double m_Discharge = Double.NaN;
        private double m_GutterWidth = Double.NaN;
        private double m_GutterCrossSlope = Double.NaN;
        private double m_RoadCrossSlope = Double.NaN;
        private double m_Spread = Double.NaN;
        private double m_RoughnessCoefficient = Double.NaN;
        private double m_FlowArea = Double.NaN;
        private double m_Depth = Double.NaN;
        private double m_GutterDepression = Double.NaN;
        private double m_Velocity = Double.NaN;
        /// <summary>
        /// The RatingTableSetupCollection getter reuses this list, clearing and refilling the same
        /// object on each call.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();

        #endregion

        #region Construction

        public GutterWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        {
            // Created once per element, and every getter below shares this instance for its
            // calculations.
            m_GutterSection = new ConventionalGutterSection();
        }

        #endregion

        #region Public Properties
        public double ChannelSlope
        {
            get
            {
                if (Double.IsNaN(m_ChannelSlope))
                {
                    // The manager field returns an object that is unboxed to double. The unboxing
                    // throws if the stored value is not a boxed double.
                    m_ChannelSlope = (double)((GutterWorksheetElementManager)this.Manager).SlopeField.GetValue(this.Id);
                }
                return m_ChannelSlope;
            }
            // Writes only to the manager field and leaves m_ChannelSlope as it is, so once the
            // getter has cached a value it keeps returning that earlier value.
            set { ((GutterWorksheetElementManager)this.Manager).SlopeField.SetValue(this.Id, value); }
        }

        public double Discharge
        {
            get
            {
                if (Double.IsNaN(m_Discharge))
                {
                    // In a discharge solve the value is computed from geometry, roughness, slope
                    // and Spread. Spread is then read from its manager field, because its own
                    // calculation runs only for WorksheetSolveFor.Spread.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        // The chained assignment caches the result and also stores it in
                        // DischargeField through the setter.
                        Discharge = m_Discharge = m_GutterSection.CalculateGutterDischarge(GutterWidth, Spread, GutterCrossSlope, RoadCrossSlope, RoughnessCoefficient, ChannelSlope);
                    }
                    else
                    {
                        m_Discharge = (double)((GutterWorksheetElementManager)this.Manager).DischargeField.GetValue(this.Id);
                    }
                }
                return m_Discharge;
            }
            set { ((GutterWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value); }
        }

        public double GutterWidth
        {
            get
            {
                if (Double.IsNaN(m_GutterWidth))
                {
                    m_GutterWidth = (double)((GutterWorksheetElementManager)this.Manager).GutterWidthField.GetValue(this.Id);
                }
                return m_GutterWidth;
            }
            set { ((GutterWorksheetElementManager)this.Manager).GutterWidthField.SetValue(this.Id, value); }
        }

        public double GutterCrossSlope
        {
            get
            {
                if (Double.IsNaN(m_GutterCrossSlope))
                {
                    m_GutterCrossSlope = (double)((GutterWorksheetElementManager)this.Manager).GutterCrossSlopeField.GetValue(this.Id);
                }
                return m_GutterCrossSlope;
            }
            set { ((GutterWorksheetElementManager)this.Manager).GutterCrossSlopeField.SetValue(this.Id, value); }
        }

        public double RoadCrossSlope
        {
            get
            {
                if (Double.IsNaN(m_RoadCrossSlope))
                {
                    m_RoadCrossSlope = (double)((GutterWorksheetElementManager)this.Manager).RoadCrossSlopeField.GetValue(this.Id);
                }
                return m_RoadCrossSlope;
            }
            set { ((GutterWorksheetElementManager)this.Manager).RoadCrossSlopeField.SetValue(this.Id, value); }
        }

        public double Spread
        {
            get
            {
                if (Double.IsNaN(m_Spread))
                {
                    // Example: with WorksheetSolveFor.Spread, CalculateSpread needs Discharge,
                    // whose getter takes its input branch and reads DischargeField, so the two
                    // getters never loop.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.Spread)
                    {
                        // Has to be set before this properties value is called
                        Spread = m_Spread = m_GutterSection.CalculateSpread(GutterWidth, RoadCrossSlope, GutterCrossSlope, RoughnessCoefficient, Discharge, ChannelSlope);
                    }
                    else
                    {
                        m_Spread = (double)((GutterWorksheetElementManager)this.Manager).SpreadField.GetValue(this.Id);
                    }
                }
                return m_Spread;
            }
            set { ((GutterWorksheetElementManager)this.Manager).SpreadField.SetValue(this.Id, value); }
        }

        public double RoughnessCoefficient
        {
            get
            {
                if (Double.IsNaN(m_RoughnessCoefficient))
                {
                    m_RoughnessCoefficient = (double)((GutterWorksheetElementManager)this.Manager).RoughnessCoefficientField.GetValue(this.Id);
                }
                return m_RoughnessCoefficient;
            }
            set { ((GutterWorksheetElementManager)this.Manager).RoughnessCoefficientField.SetValue(this.Id, value); }
        }

        public double FlowArea
        {
            get
            {
                // Reading Depth and Spread as arguments may first run their own lazy loads or
                // calculations.
                if (Double.IsNaN(m_FlowArea))
                {
                    // Has to be set before this properties value is called
                    FlowArea = m_FlowArea = m_GutterSection.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                }
                return m_FlowArea;
            }
            set { ((GutterWorksheetElementManager)this.Manager).FlowAreaField.SetValue(this.Id, value); }
        }

        public double Depth
        {
            get
            {
                if (Double.IsNaN(m_Depth))
                {
                    // Depth depends on Spread, so in a spread solve this first runs
                    // CalculateSpread.
                    Depth = m_Depth = m_GutterSection.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                }
                return m_Depth;
            }
            set { ((GutterWorksheetElementManager)this.Manager).DepthField.SetValue(this.Id, value); }
        }

        public double GutterDepression
        {
            get
            {
                if (Double.IsNaN(m_GutterDepression))
                {
                    // Uses only the two cross slopes and the gutter width, so the result does not
                    // depend on the solve mode.
                    GutterDepression = m_GutterDepression = m_GutterSection.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
                }
                return m_GutterDepression;
            }
            set { ((GutterWorksheetElementManager)this.Manager).GutterDepressionField.SetValue(this.Id, value); }
        }

        public double Velocity
        {
            get
            {
                // Arguments are evaluated left to right, so Discharge is resolved, and computed in
                // a discharge solve, before FlowArea.
                if (Double.IsNaN(m_Velocity))
                {
                    // Has to be set before this properties value is called
                    Velocity = m_Velocity = m_GutterSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                }
                return m_Velocity;
            }
            set { ((GutterWorksheetElementManager)this.Manager).VelocityField.SetValue(this.Id, value); }
        }

        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            // Gutter calculations use Manning's friction only. The getter always returns Mannings
            // and the setter discards any value.
            get { return SelectedFrictionMethod.Mannings; }
            set { }
        }

        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // Clearing first means the returned list holds only the current manager rows.
                // Because the same list object is returned each time, lists returned by earlier
                // calls change too.
                m_RatingTableSetupCollection.Clear();

                ICollectionFieldListManager ratingTableCollection = (ICollectionFieldListManager)((GutterWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

                // Row index i supplies one element's four values, each read by field name and
                // unboxed as a double.
                for (int i = 0; i < ratingTableCollection.Count; i++)
                {
                    RatingTableSetupElement newElement = new RatingTableSetupElement();
                    newElement.FieldID = (Double)ratingTableCollection.Field("FieldID").GetValue(i);
                    newElement.Minimum = (Double)ratingTableCollection.Field("Minimum").GetValue(i);
                    newElement.Maximum = (Double)ratingTableCollection.Field("Maximum").GetValue(i);
                    newElement.Increment = (Double)ratingTableCollection.Field("Increment").GetValue(i);

                    m_RatingTableSetupCollection.Add(newElement);
                }

                return m_RatingTableSetupCollection;
            }
            set
            {
                // The caller's list becomes the cached list, so a later get clears and refills
                // that same list object.
                m_RatingTableSetupCollection = value;

                ICollectionFieldListManager ratingTableCollection = (ICollectionFieldListManager)((GutterWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

                // Clear collection
                while (ratingTableCollection.Count != 0)
                {
                    ratingTableCollection.Delete(0);
                }

                // The four field handles are fetched once and reused for every new row.
                IEditField fieldID = (IEditField)ratingTableCollection.Field("FieldID");
                IEditField minimum = (IEditField)ratingTableCollection.Field("Minimum");
                IEditField maximum = (IEditField)ratingTableCollection.Field("Maximum");
                IEditField increment = (IEditField)ratingTableCollection.Field("Increment");

                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the new row's id, which keys the four SetValue calls that
                    // follow.
                    int newID = ratingTableCollection.Add();
                    fieldID.SetValue(newID, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    minimum.SetValue(newID, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    maximum.SetValue(newID, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    increment.SetValue(newID, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }

                ((GutterWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(this.Id, ratingTableCollection);
            }
        }
        #endregion

        #region Public Methods
        public override void Solve()
        {
            // The base solve runs first. Each read below then triggers its lazy getter, which
            // computes any missing result and writes it back to the manager.
            base.Solve();

            // FlowArea pulls in Depth and Spread, and Velocity pulls in Discharge, so after these
            // reads all computed values are cached and stored.
            double flowArea = FlowArea;
            double depth = Depth;
            double gutterDepression = GutterDepression;
            double velocity = Velocity;
            double discharge = Discharge;
        }
        #endregion
    }

}
