/*
 * Works out the hydraulics of a grate inlet at the low point of a trapezoidal ditch, one worksheet
 * element per Id. Every input and result lives in fields held by the owning
 * DitchInletInSagWorksheetElementManager. Each computed property caches its value in a
 * NaN-initialized member and fills it on first read, using the TrapezoidalChannelInSag or
 * TrapezoidalSection calculators. It then writes the value back through its setter.
 * WorksheetSolveFor decides whether Spread or GrateLength is the unknown: that one is computed and
 * the other is read from storage. Solve only reads the results in a fixed order, so first reads
 * pull their inputs through this chain and later reads hit the caches.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Domain.DataObjects;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// FlowMaster ditch inlet in sag solver.
	/// </summary>
	public class DitchInletInSagWorksheetElement : WorksheetElement
	{
        //Private members
        private SelectedFrictionMethod m_SelectedFrictionMethod;
        /// <summary>
        /// NaN marks a value as not yet computed or read; each lazily evaluated property below
        /// tests for it before doing any work.
        /// </summary>
        private double m_WettedPerimeter = double.NaN;
        private double m_TopWidth = double.NaN;
        private double m_Spread = double.NaN;
        private double m_GrateWidth = double.NaN;
        private double m_GrateLength = double.NaN;
        private double m_Clogging = double.NaN;
        private double m_Depth = double.NaN;
        private double m_OpenGrateArea = double.NaN;
        private double m_ActiveGrateWeirLength = double.NaN;

        /// <summary>
        /// Reused by RatingTableSetupCollection, whose getter empties and refills this same
        /// instance on each read.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();
        /// <summary>
        /// Both calculators are created once per element and shared by all the property getters
        /// that need them.
        /// </summary>
        private TrapezoidalSection m_TrapezoidalSectionCalculator = new TrapezoidalSection();
        private TrapezoidalChannelInSag m_DitchInletInSagCalculator = new TrapezoidalChannelInSag();

		/// <summary>
		/// The id keys every field read and write made through the manager; manager and dataBroker
		/// are passed to the base class unchanged.
		/// </summary>
		public DitchInletInSagWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)	//Constructor
		{
        }

        /// <summary>
        /// Reading each result forces its lazy calculation. Spread comes first. When Spread is the
        /// unknown, its getter reads the stored GrateLength and computes Depth, which in turn pulls
        /// OpenGrateArea and ActiveGrateWeirLength, so most later reads return cached values. A
        /// validation exception thrown in any getter propagates out of Solve and stops the
        /// remaining reads.
        /// </summary>
        public override void Solve()
        {
            // The assignments keep nothing; only the getters' side effects of computing, caching
            // and storing matter here.
            double unusedVar = Spread;
            unusedVar = GrateLength;
            unusedVar = Depth;
            unusedVar = WettedPerimeter;
            unusedVar = TopWidth;
            unusedVar = OpenGrateArea;
            unusedVar = ActiveGrateWeirLength;
        }
        #region Syrofen methods

        //Discharge
        public double Discharge
        {
            // Not cached: each read fetches the stored value for this Id from the manager.
            get 
            { 
                return (double)((DitchInletInSagWorksheetElementManager)Manager).DischargeField.GetValue(Id); 
            }
            set 
            { 
                ((DitchInletInSagWorksheetElementManager)Manager).DischargeField.SetValue(Id, value); 
            }
        }

        //Spread
        public double Spread
        {
            get
            {
                // The NaN test covers both cases, so the calculation or storage read runs only on
                // the first access.
                if (double.IsNaN(m_Spread))
                {
                    // When spread is the unknown it is derived from depth and section shape.
                    // Otherwise the stored spread is an input, used for example by the grate
                    // length calculation.
                    if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                    {
                        // Reading GrateLength here also caches the stored length, which is not the
                        // unknown in this mode, and Depth later reuses it. A length of zero or
                        // less fails before any calculation.
                        if (GrateLength <= 0)
                        {
                            throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero"]);
                        }
                        else if (LocalDepression > 0 && LocalDepressionWidth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmLocalDepressionWidthMustBeGreaterThanZero"]);
                        }
                        // Assigning through the setter both caches the result and stores it for
                        // this Id. Evaluating Depth here starts the grate calculations.
                        Spread = m_DitchInletInSagCalculator.CalculateSpread(LocalDepression,
                                                                LocalDepressionWidth,
                                                                Depth,
                                                                BottomWidth,
                                                                RightSideSlope,
                                                                LeftSideSlope);
                    }
                    else
                    {
                        // Input case: the value is cached directly, without the setter, so nothing
                        // is written back.
                        m_Spread = (double)((DitchInletInSagWorksheetElementManager)Manager).SpreadField.GetValue(Id);
                    }
                }
                return m_Spread;
            }
            set
            {
                m_Spread = value;
                ((DitchInletInSagWorksheetElementManager)Manager).SpreadField.SetValue(Id, value);
            }
        }

        //LeftSideSlope
        public double LeftSideSlope
        {
            get
            {
                // Side slopes and bottom width are plain pass-throughs, read from storage on every
                // access, unlike the cached results.
                return (double)((DitchInletInSagWorksheetElementManager)Manager).LeftSideSlopeField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).LeftSideSlopeField.SetValue(Id, value);
            }
        }

        //RightSideSlope
        public double RightSideSlope
        {
            get
            {
                return (double)((DitchInletInSagWorksheetElementManager)Manager).RightSideSlopeField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).RightSideSlopeField.SetValue(Id, value);
            }
        }

        //BottomWidth
        public double BottomWidth
        {
            get
            {
                return (double)((DitchInletInSagWorksheetElementManager)Manager).BottomWidthField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).BottomWidthField.SetValue(Id, value);
            }
        }

        //GrateWidth
        public double GrateWidth
        {
            get
            {
                // The stored width is read once and cached through the setter before it is
                // checked. A rejected width is written back to the stored field but cleared from
                // the cache, so the next read checks it again.
                if (Double.IsNaN(m_GrateWidth))
                {
                    GrateWidth = (double)((DitchInletInSagWorksheetElementManager)Manager).GrateWidthField.GetValue(Id);
                    // Width is compared only against a positive bottom width. For example, grate
                    // 2.0 over bottom 1.5 throws, while the same grate over bottom 0 passes this
                    // test.
                    if ((m_GrateWidth > BottomWidth) && (BottomWidth > 0))
                    {
                        m_GrateWidth = Double.NaN;
                        throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth"]);
                    }
                    else if (m_GrateWidth <= 0)
                    {
                        m_GrateWidth = Double.NaN;
                        throw new Exception("Grate Width must be greater than zero.");
                    }
                }
                return m_GrateWidth;
            }
            set
            {
                m_GrateWidth = value;
                ((DitchInletInSagWorksheetElementManager)Manager).GrateWidthField.SetValue(Id, value);
            }
        }

        //GrateLength
        public double GrateLength
        {
            get
            {
                if (Double.IsNaN(m_GrateLength))
                {
                    // Solving for length: Spread takes its input branch in this mode, so the
                    // stored spread feeds the calculator together with discharge, clogging and
                    // grate data.
                    if (WorksheetSolveFor == WorksheetSolveFor.GrateLength)
                    {
                        // Same local depression rule as in Spread, checked before any other input
                        // is read.
                        if (LocalDepression > 0 && LocalDepressionWidth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmLocalDepressionWidthMustBeGreaterThanZero"]);
                        }
                        // Argument evaluation reads Spread, Discharge, Clogging and GrateWidth, so
                        // their validation errors surface from this call.
                        GrateLength = m_DitchInletInSagCalculator.CalculateLength(Spread,
                                                                     Discharge,
                                                                     LocalDepression,
                                                                     LocalDepressionWidth,
                                                                     Clogging,
                                                                     GrateWidth,
                                                                     BottomWidth,
                                                                     RightSideSlope,
                                                                     LeftSideSlope,
                                                                     GrateType);
                    }
                    else
                    {
                        // Input case: the stored length is cached without write-back.
                        m_GrateLength = (double)((DitchInletInSagWorksheetElementManager)Manager).GrateLengthField.GetValue(Id);
                    }
                }
                // Runs on every read, cached or not, comparing the cached grate width with the
                // current bottom width. GrateWidth's own check runs only while its cache is empty.
                if ((GrateWidth > BottomWidth) && (BottomWidth > 0))
                {
                    throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth"]);
                }
                else if (GrateWidth <= 0)
                {
                    throw new Exception("Grate Width must be greater than zero.");
                }

                return m_GrateLength;
            }
            set
            {
                m_GrateLength = value;
                ((DitchInletInSagWorksheetElementManager)Manager).GrateLengthField.SetValue(Id, value);
            }
        }

        //LocalDepression
        public double LocalDepression
        {
            get
            {
                return (double)((DitchInletInSagWorksheetElementManager)Manager).LocalDepressionField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).LocalDepressionField.SetValue(Id, value);
            }
        }

        //LocalDepressionWidth
        public double LocalDepressionWidth
        {
            get
            {
                return (double)((DitchInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.SetValue(Id, value);
            }
        }

        //GrateType
        public GrateType GrateType
        {
            get 
            {
                return (GrateType)((DitchInletInSagWorksheetElementManager)Manager).GrateTypeField.GetValue(Id);
            }
            set
            {
                ((DitchInletInSagWorksheetElementManager)Manager).GrateTypeField.SetValue(Id, value);
            }
        }
        
        //Clogging
        public double Clogging
        {
            get
            {
                if (Double.IsNaN(m_Clogging))
                {
                    // The value is cached before the range check; an out-of-range value is
                    // cleared again before the exception.
                    m_Clogging = (double)((DitchInletInSagWorksheetElementManager)Manager).CloggingField.GetValue(Id);
                    // Accepted range is 0 inclusive up to 1 exclusive: 0 and 0.5 pass, while 1.0
                    // and -0.1 throw.
                    if (m_Clogging >= 1.0 || m_Clogging < 0)
                    {
                        m_Clogging = Double.NaN;
                        throw new Exception(TextManager.Current["fmCloggingPercentageMustBeBetween0And100"]);
                    }
                }
                return m_Clogging;
            }
            set
            {
                // The setter does no range check, so a value set here is cached and returned by
                // later reads as it is.
                m_Clogging = value;
                ((DitchInletInSagWorksheetElementManager)Manager).CloggingField.SetValue(Id, value);
            }
        }

        //Depth
        public double Depth
        {
            get
            {
                // Depth has no input branch: once uncached, it is computed from the grate and
                // discharge rather than read from storage.
                if (Double.IsNaN(m_Depth))
                {
                    // Evaluates OpenGrateArea and ActiveGrateWeirLength, which read GrateLength;
                    // in GrateLength mode, this is where the length gets solved. HeightAcrossGrate
                    // contributes 0 to this call.
                    Depth = m_DitchInletInSagCalculator.CalculateDepth(Discharge,
                                                          OpenGrateArea,
                                                          LocalDepression,
                                                          GrateWidth,
                                                          HeightAcrossGrate,
                                                          ActiveGrateWeirLength,
                                                          GrateLength);
                }
                return m_Depth;
            }
            set
            {
                m_Depth = value;
                ((DitchInletInSagWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
            }
        }

        //WettedPerimeter
        public double WettedPerimeter
        {
            get
            {
                // Derived from Depth, so the first read also computes and caches Depth if that has
                // not happened yet.
                if (Double.IsNaN(m_WettedPerimeter))
                {
                    // Uses the same side slopes that the spread calculation receives,
                    // so all section geometry is computed from consistent slopes.
                    WettedPerimeter = m_TrapezoidalSectionCalculator.CalculateWettedPerimeter(Depth,
                                                                                BottomWidth,
                                                                                LeftSideSlope,
                                                                                RightSideSlope);
                }
                return m_WettedPerimeter;
            }
            set
            {
                m_WettedPerimeter = value;
                ((DitchInletInSagWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
            }
        }

        //TopWidth
        public double TopWidth
        {
            get
            {
                // Built like WettedPerimeter, from the cached Depth and the stored section shape.
                if (Double.IsNaN(m_TopWidth))
                {
                    TopWidth = m_TrapezoidalSectionCalculator.CalculateTopWidth(Depth,
                                                                                BottomWidth,
                                                                                LeftSideSlope,
                                                                                RightSideSlope);
                }
                return m_TopWidth;
            }
            set
            {
                m_TopWidth = value;
                ((DitchInletInSagWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
            }
        }

        //OpenGrateArea
        public double OpenGrateArea
        {
            get
            {
                if (Double.IsNaN(m_OpenGrateArea))
                {
                    // The grate type enum is passed to the calculator as its integer value.
                    OpenGrateArea = m_DitchInletInSagCalculator.CalculateOpenGrateArea(GrateLength,
                                                                          GrateWidth,
                                                                          Clogging,
                                                                          (int)GrateType);
                }
                return m_OpenGrateArea;
            }
            set
            {
                m_OpenGrateArea = value;
                ((DitchInletInSagWorksheetElementManager)Manager).OpenGrateAreaField.SetValue(Id, value);
            }
        }

        //ActiveGrateWeirLength
        public double ActiveGrateWeirLength
        {
            get
            {
                if (Double.IsNaN(m_ActiveGrateWeirLength))
                {
                    // Depends only on clogging and the two grate dimensions, not on depth or
                    // discharge.
                    ActiveGrateWeirLength = m_DitchInletInSagCalculator.CalculateActiveGratePerimeter(Clogging,
                                                                                        GrateLength,
                                                                                        GrateWidth);
                }
                return m_ActiveGrateWeirLength;
            }
            set
            {
                m_ActiveGrateWeirLength = value;
                ((DitchInletInSagWorksheetElementManager)Manager).ActiveGrateWeirLengthField.SetValue(Id, value);
            }
        }

        //RatingTableSetupCollection
        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // The same list instance is returned on every read, so a caller holding an earlier
                // result sees it emptied and refilled. The stored records are what count: the list
                // is rebuilt from them each time.
                m_RatingTableSetupCollection.Clear();
                ICollectionFieldListManager collectionElementManager = (ICollectionFieldListManager)((DitchInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // One RatingTableSetupElement per stored record, with FieldID, Minimum, Maximum
                // and Increment each cast to double. Zero records yield an empty list.
                for (int z = 0; z < collectionElementManager.Count; z++)
                {
                    RatingTableSetupElement ratingTableSetupObject = new RatingTableSetupElement();
                    ratingTableSetupObject.FieldID = (double)collectionElementManager.Field("FieldID").GetValue(z);
                    ratingTableSetupObject.Minimum = (double)collectionElementManager.Field("Minimum").GetValue(z);
                    ratingTableSetupObject.Maximum = (double)collectionElementManager.Field("Maximum").GetValue(z);
                    ratingTableSetupObject.Increment = (double)collectionElementManager.Field("Increment").GetValue(z);
                    m_RatingTableSetupCollection.Add(ratingTableSetupObject);
                }
                return m_RatingTableSetupCollection;
            }
            set
            {
                // The given list becomes the cached one, so later reads clear and rebuild that
                // same list in place.
                m_RatingTableSetupCollection = value;
                ICollectionFieldListManager collectionElementManager = (ICollectionFieldListManager)((DitchInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // Deleting index 0 until Count reaches 0 removes every existing record before any
                // new one is added. A null value throws on its Count only after this deletion.
                while (collectionElementManager.Count != 0)
                {
                    collectionElementManager.Delete(0);
                }
                // The four edit fields are fetched once, outside the loop, and reused for each
                // record.
                IEditField RatingTableSetupFieldIDField = (IEditField)collectionElementManager.Field("FieldID"),
                            RatingTableSetupMinimumField = (IEditField)collectionElementManager.Field("Minimum"),
                            RatingTableSetupMaximumField = (IEditField)collectionElementManager.Field("Maximum"),
                            RatingTableSetupIncrementField = (IEditField)collectionElementManager.Field("Increment");

                for (int z = 0; z < m_RatingTableSetupCollection.Count; z++)
                {
                    // Add returns the index of the new record, which the four SetValue calls
                    // address. Every list item must be a RatingTableSetupElement, or the cast
                    // throws.
                    int recordIndex = collectionElementManager.Add();
                    RatingTableSetupFieldIDField.SetValue(recordIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[z]).FieldID);
                    RatingTableSetupMinimumField.SetValue(recordIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[z]).Minimum);
                    RatingTableSetupMaximumField.SetValue(recordIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[z]).Maximum);
                    RatingTableSetupIncrementField.SetValue(recordIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[z]).Increment);
                }
                ((DitchInletInSagWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, collectionElementManager);
            }
        }

        //SelectedFrictionMethod
        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                // Always reports Manning's method, whatever the setter last stored.
                return SelectedFrictionMethod.Mannings;
            }
            set
            {
                m_SelectedFrictionMethod = value;
            }
        }

        #endregion
    
        #region Calculated Properties

        private double HeightAcrossGrate
        {
            get
            {
                // Always 0, so CalculateDepth receives zero for this argument.
                double heightAcrossGrate = 0;

                return heightAcrossGrate;
            }
        }

        #endregion

        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get
            {
                // Spread is the unknown unless WorksheetSolveFor is set to something else.
                return WorksheetSolveFor.Spread;
            }
        }
	}
}
