/*
 * Works out the hydraulic results for a combination grate and curb-opening inlet sitting in a sag,
 * and keeps them in the element's field store. Each numeric property reads its value from the
 * element manager on first use and caches it in a NaN-initialised field. Output properties are
 * computed instead, by the combination, gutter-section and grate calculators, and then written
 * back through their own setters. Which of spread, grate length or curb opening length is the
 * unknown depends on the worksheet's solve-for mode. Solve forces the outputs to be computed in
 * turn, and each computed value pulls in the properties it depends on.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// Worksheet element whose inputs and results live in the field store behind a
	/// CombinationInletInSagWorksheetElementManager, addressed by this element's Id.
	/// </summary>
	public class CombinationInletInSagWorksheetElement : WorksheetElement
	{
		
        #region Constructor
		/// <summary>
		/// Passes the id, manager and data broker to the base element; no value is read here, since
		/// every property loads itself lazily.
		/// </summary>
		public CombinationInletInSagWorksheetElement(
			int id,
			IModelingElementManager manager,
			ISupportElementManagerDataBroker dataBroker)
			: base(id, manager, dataBroker) {}

		#endregion

        #region Public methods

        /// <summary>
        /// Reading each property runs its lazy getter, so results are computed and stored through
        /// the setters even though the locals are thrown away. A calculator exception or validation
        /// error from any read stops the later reads.
        /// </summary>
        public override void Solve()
        {
            // The angle is resolved first so that a vertical or horizontal throat type has already
            // written 90 or 0 to the store before anything depends on it.
            double throatInclineAngle = ThroatInclineAngle;
            double spread = Spread;
            double grateLength = GrateLength;
            double curbOpeningLength = CurbOpeningLength;
            double depth = Depth;
            double gutterDepression = GutterDepression;
            double totalDepression = TotalDepression;
            double openGrateArea = OpenGrateArea;
            double activeGrateWeirLength = ActiveGrateWeirLength;
        }

        #endregion 
        #region Properties

        /// <summary>
        /// Same caching pattern as the other numeric inputs: NaN means not yet loaded, so the first
        /// read copies the stored value and later reads return the cache until the setter replaces
        /// both.
        /// </summary>
        public double Discharge
        {
            get
            {
                if (double.IsNaN(m_Discharge))
                {
                    m_Discharge = (double) ElementManager.DischargeField.GetValue(Id);
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
                ElementManager.DischargeField.SetValue(Id, value); 
            }
        }
        
        /// <summary>
        /// Spread is an output in Spread mode and an input in every other mode; either way, the
        /// resolved value is cached and written back to the store.
        /// </summary>
        public double Spread
        {
            get
            {
                if (double.IsNaN(m_Spread))
                {
                    // In Spread mode the spread comes from the depth at the inlet, so this branch
                    // pulls in Depth and, through it, the whole grate and curb chain.
                    if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                    {
                        // The grate length and road cross slope are checked before the depth is
                        // computed, so zero or negative values raise a localised error and nothing
                        // is cached.
                        if (GrateLength <= 0)
                        {
                            throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero", new string[0]]);
                        }
                        if (RoadCrossSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
                        }
                        // Spread is computed from the depth and the gutter geometry, including any
                        // local depression and its width.
                        m_Spread = m_GutterSectionCalculator.CalculateSpreadUsingDepth(Depth, LocalDepression, LocalDepressionWidth, GutterCrossSlope, RoadCrossSlope, GutterWidth);

                    }
                    else
                    {
                        m_Spread = (double) ElementManager.SpreadField.GetValue(Id);
                    }
                    // Stores the resolved spread through the setter, so a computed spread reaches
                    // the field store; in input mode this rewrites the same value.
                    Spread = m_Spread;
                }
                return m_Spread;                
            }
            set
            {
                m_Spread = value;
                ElementManager.SpreadField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Plain cached input; GrateWidth and the gutter calculators read it as the section width.
        /// </summary>
        public double GutterWidth
        {
            get 
            {
                if (double.IsNaN(m_GutterWidth))
                {
                    m_GutterWidth = (double)ElementManager.GutterWidthField.GetValue(Id);
                }
                return m_GutterWidth;
            }
            set
            {
                m_GutterWidth = value;
                ElementManager.GutterWidthField.SetValue(Id, value); 
            }
        }

        public double GutterCrossSlope
        {
            get 
            {
                if (double.IsNaN(m_GutterCrossSlope))
                {
                    m_GutterCrossSlope = (double)ElementManager.GutterCrossSlopeField.GetValue(Id);
                }
                return m_GutterCrossSlope;
            }
            set
            {
                m_GutterCrossSlope = value;
                ElementManager.GutterCrossSlopeField.SetValue(Id, value); 
            }
        }

        public double RoadCrossSlope
        {
            get 
            {
                if (double.IsNaN(m_RoadCrossSlope))
                {
                    m_RoadCrossSlope = (double)ElementManager.RoadCrossSlopeField.GetValue(Id);
                }
                return m_RoadCrossSlope;
            }
            set
            {
                m_RoadCrossSlope = value;
                ElementManager.RoadCrossSlopeField.SetValue(Id, value); 
            }
        }

        public double LocalDepression
        {
            get 
            {
                if (double.IsNaN(m_LocalDepression))
                {
                    m_LocalDepression = (double)ElementManager.LocalDepressionField.GetValue(Id);
                }
                return m_LocalDepression;
            }
            set
            {
                m_LocalDepression = value;
                ElementManager.LocalDepressionField.SetValue(Id, value); 
            }
        }

        public double LocalDepressionWidth
        {
            get 
            {
                if (double.IsNaN(m_LocalDepressionWidth))
                {
                    m_LocalDepressionWidth = (double)ElementManager.LocalDepressionWidthField.GetValue(Id);
                }
                return m_LocalDepressionWidth;
            }
            set
            {
                m_LocalDepressionWidth = value;
                ElementManager.LocalDepressionWidthField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Validated on first load; a failed check resets the cache to NaN before throwing, so the
        /// next read fetches and checks the stored value again.
        /// </summary>
        public double GrateWidth
        {
            get 
            {
                if (double.IsNaN(m_GrateWidth))
                {
                    m_GrateWidth = (double)ElementManager.GrateWidthField.GetValue(Id);
                    // The width limit applies only when a positive gutter width is known: a grate
                    // width of 3 with a gutter width of 2 throws, but with a gutter width of 0
                    // only the positivity check below runs.
                    if ((m_GrateWidth > GutterWidth) && (GutterWidth > 0))
                    {
                        m_GrateWidth = double.NaN;
                        throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth", new string[0]]);
                    }
                    if (m_GrateWidth <= 0)
                    {
                        m_GrateWidth = double.NaN;
                        throw new Exception("Grate Width must be greater than zero.");
                    }
                }
                return m_GrateWidth;
            }
            set
            {
                m_GrateWidth = value;
                ElementManager.GrateWidthField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// In EqualOpeningLengths mode the grate length is an output, shared with the curb opening
        /// length; otherwise it is read from the store.
        /// </summary>
        public double GrateLength
        {
            get
            {
                if (double.IsNaN(m_GrateLength))
                {
                    // The road cross slope must be positive before the calculator runs; a zero or
                    // negative slope throws before anything is cached.
                    if (WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths)
                    {
                        if (RoadCrossSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
                        }
                        // The chained assignment runs the GrateLength setter and then the
                        // CurbOpeningLength setter with the same calculated value, so both caches
                        // and both stored fields hold equal lengths.
                        CurbOpeningLength = GrateLength = m_CombinationInletInSagCalculator.CalculateEqualOpeningLengths(Spread, Discharge, LocalDepression, OpeningHeight, GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope, 
                            GutterWidth, GutterDepression, LocalDepressionWidth, Clogging, GrateType, CombinationCalculationOption);
                    }
                    else
                    {
                        m_GrateLength = (double)ElementManager.GrateLengthField.GetValue(Id);
                    }
                }
                return m_GrateLength;
            }
            set
            {
                m_GrateLength = value;
                ElementManager.GrateLengthField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Not cached: every read casts the stored value to the grate type enum, so a change in the
        /// store shows up immediately.
        /// </summary>
        public GrateType GrateType
        {
            get 
            {
                return (GrateType) ElementManager.GrateTypeField.GetValue(Id);
            }
            set
            {
                ElementManager.GrateTypeField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Clogging is held as a fraction, even though the error text speaks of a percentage.
        /// </summary>
        public double Clogging
        {
            get 
            {
                if (double.IsNaN(m_Clogging))
                {
                    m_Clogging = (double)ElementManager.CloggingField.GetValue(Id);
                    // Values outside 0 to 1 reset the cache and throw: 0.25 passes, while 25 is
                    // rejected.
                    if (((m_Clogging > 1) || (m_Clogging < 0)))
                    {
                        m_Clogging = double.NaN;
                        throw new Exception(TextManager.Current["fmCloggingPercentageMustBeBetween0And100", new string[0]]);
                    }
                }
                return m_Clogging;
            }
            set
            {
                m_Clogging = value;
                ElementManager.CloggingField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Output in CurbOpeningLength mode, shared with the grate length in EqualOpeningLengths
        /// mode, and a stored input otherwise.
        /// </summary>
        public double CurbOpeningLength
        {
            get
            {
                if (double.IsNaN(m_CurbOpeningLength))
                {
                    // Solving for the curb length needs the grate's open area, active weir length
                    // and the height across the grate, so those properties are resolved as
                    // arguments here.
                    if (WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength)
                    {
                        // The grate length and road cross slope are validated before the
                        // calculator is reached; either one being zero or negative throws a
                        // localised error.
                        if (GrateLength <= 0)
                        {
                            throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero", new string[0]]);
                        }
                        if (RoadCrossSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
                        }
                        CurbOpeningLength = m_CombinationInletInSagCalculator.CalculateCurbOpeningLength(Spread, Discharge, OpenGrateArea, LocalDepression, HeightAcrossGrate, ActiveGrateWeirLength, OpeningHeight, GrateLength, GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope,
                            GutterWidth, GutterDepression, LocalDepressionWidth, Clogging, GrateType, CombinationCalculationOption);
                    }
                    else if (WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths)
                    {
                        // Reading GrateLength here runs its own EqualOpeningLengths branch, so the
                        // lengths are usually already computed and cached by the time the
                        // calculation below is reached.
                        if (GrateLength <= 0)
                        {
                            throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero", new string[0]]);
                        }
                        if (RoadCrossSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
                        }
                        // Sets both lengths through their setters so the grate and curb opening
                        // always carry the same calculated length in this mode.
                        GrateLength = CurbOpeningLength = m_CombinationInletInSagCalculator.CalculateEqualOpeningLengths(Spread, Discharge, LocalDepression, OpeningHeight, GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope, 
                            GutterWidth, GutterDepression, LocalDepressionWidth, Clogging, GrateType, CombinationCalculationOption);
                    }
                    else
                    {
                        m_CurbOpeningLength = (double)ElementManager.CurbOpeningLengthField.GetValue(Id);
                    }
                }
                return m_CurbOpeningLength;
            }
            set
            {
                m_CurbOpeningLength = value;
                ElementManager.CurbOpeningLengthField.SetValue(Id, value); 
            }
        }

        public double OpeningHeight
        {
            get 
            {
                if (double.IsNaN(m_OpeningHeight))
                {
                    m_OpeningHeight = (double)ElementManager.OpeningHeightField.GetValue(Id);
                }
                return m_OpeningHeight;
            }
            set
            {
                m_OpeningHeight = value;
                ElementManager.OpeningHeightField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Not cached; the throat type decides whether ThroatInclineAngle is fixed or read from the
        /// store.
        /// </summary>
        public CurbThroatType CurbThroatType
        {
            get
            {
                return (CurbThroatType)ElementManager.CurbThroatTypeField.GetValue(Id);
            }
            set
            {
                ElementManager.CurbThroatTypeField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// The throat type overrides the stored angle: vertical gives 90 and horizontal gives 0,
        /// and any other type uses the stored value.
        /// </summary>
        public double ThroatInclineAngle
        {
            get 
            {
                if (double.IsNaN(m_ThroatInclineAngle))
                {
                    if (CurbThroatType == CurbThroatType.VERTICAL)
                    {
                        m_ThroatInclineAngle = 90;
                    }
                    else if (CurbThroatType == CurbThroatType.HORIZONTAL)
                    {
                        m_ThroatInclineAngle = 0;
                    }
                    else
                    {
                        m_ThroatInclineAngle = (double)ElementManager.ThroatInclineAngleField.GetValue(Id);
                    }
                    // For example, an inclined throat with a stored angle of 120 fails here, while
                    // a vertical throat always passes with 90.
                    if (m_ThroatInclineAngle < 0 || m_ThroatInclineAngle > 90)
                    {
                        throw new Exception(TextManager.Current["fmThroatInclineAngleShouldBeBetween0And90", new string[0]]);
                    }
                    // Writes the resolved angle back to the store, so a fixed 90 or 0 replaces
                    // whatever angle was entered.
                    ThroatInclineAngle = m_ThroatInclineAngle;
                }
                return m_ThroatInclineAngle;
            }
            set
            {
                m_ThroatInclineAngle = value;
                ElementManager.ThroatInclineAngleField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Depth has no input branch: the first read always asks the combination calculator, using
        /// the discharge and the full grate, curb and gutter geometry, and then stores the result
        /// through the setter.
        /// </summary>
        public double Depth
        {
            get
            {
                if (double.IsNaN(m_Depth))
                {
                    Depth = m_CombinationInletInSagCalculator.CalculateDepth(Discharge, OpenGrateArea, LocalDepression, HeightAcrossGrate, ActiveGrateWeirLength, CurbOpeningLength, OpeningHeight, GrateLength, GrateWidth, ThroatInclineAngle, GutterCrossSlope, RoadCrossSlope, 
                        GutterWidth, GutterDepression, GrateType, LocalDepressionWidth, Clogging, CombinationCalculationOption);
                }
                return m_Depth;
            }
            set
            {
                m_Depth = value;
                ElementManager.DepthField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Derived from the gutter cross slope, road cross slope and gutter width on first read,
        /// then cached and stored.
        /// </summary>
        public double GutterDepression
        {
            get
            {
                if (double.IsNaN(m_GutterDepression))
                {
                    GutterDepression = m_GutterSectionCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
                }
                return m_GutterDepression;
            }
            set
            {
                m_GutterDepression = value;
                ElementManager.GutterDepressionField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Combines the local depression with the derived gutter depression, so reading it also
        /// resolves GutterDepression.
        /// </summary>
        public double TotalDepression
        {
            get
            {
                if (double.IsNaN(m_TotalDepression))
                {
                    TotalDepression = m_CombinationInletInSagCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
                }
                return m_TotalDepression;
            }
            set
            {
                m_TotalDepression = value;
                ElementManager.TotalDepressionField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// The open area depends on the grate size, its clogging fraction and its type, so invalid
        /// widths or clogging surface here as exceptions.
        /// </summary>
        public double OpenGrateArea
        {
            get
            {
                if (double.IsNaN(m_OpenGrateArea))
                {
                    // The grate type is passed as its integer value.
                    OpenGrateArea = m_CombinationInletInSagCalculator.CalculateOpenGrateArea(GrateLength, GrateWidth, Clogging, (int)GrateType);
                }
                return m_OpenGrateArea;
            }
            set
            {
                m_OpenGrateArea = value;
                ElementManager.OpenGrateAreaField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Computed by the calculator's active grate perimeter method from the clogging fraction
        /// and the grate size, then cached and stored as the weir length.
        /// </summary>
        public double ActiveGrateWeirLength
        {
            get
            {
                if (double.IsNaN(m_ActiveGrateWeirLength))
                {
                    ActiveGrateWeirLength = m_CombinationInletInSagCalculator.CalculateActiveGratePerimeter(Clogging, GrateLength, GrateWidth);
                }
                return m_ActiveGrateWeirLength;
            }
            set
            {
                m_ActiveGrateWeirLength = value;
                ElementManager.ActiveGrateWeirLengthField.SetValue(Id, value); 
            }
        }

        /// <summary>
        /// Height across the grate is not cached. It is recomputed from the grate width and the
        /// section slopes on every read, so a value set is not kept.
        /// </summary>
        public double HeightAcrossGrate
        {
            get
            {
                return m_GrateInletInSagCalculator.CalculateHeightAcrossGrate(GrateWidth, RoadCrossSlope, GutterCrossSlope, GutterWidth, LocalDepression, LocalDepressionWidth);
            }
            set
            {
            }
        }

        /// <summary>
        /// Rows are kept in a collection field holding FieldID, Minimum, Maximum and Increment
        /// columns, and are converted to and from RatingTableSetupElement objects.
        /// </summary>
        public override System.Collections.ArrayList RatingTableSetupCollection
        {
            get
            {
                // The getter rebuilds and returns the same list instance on every read, so a list
                // handed out earlier is cleared and refilled as well.
                m_RatingTableSetupCollection.Clear();
                // Each row index from 0 to Count minus 1 becomes one element; an empty collection
                // gives an empty list.
                ICollectionFieldListManager rtsCollection = (ICollectionFieldListManager)(ElementManager.RatingTableSetupField.GetValue(Id));
                for (int i = 0; i < rtsCollection.Count; i++)
                {
                    RatingTableSetupElement rtsElement = new RatingTableSetupElement();
                    rtsElement.FieldID = (double)rtsCollection.Field("FieldID").GetValue(i);
                    rtsElement.Minimum = (double)rtsCollection.Field("Minimum").GetValue(i);
                    rtsElement.Maximum = (double)rtsCollection.Field("Maximum").GetValue(i);
                    rtsElement.Increment = (double)rtsCollection.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(rtsElement);
                }
                return m_RatingTableSetupCollection;
            }
            // Replaces every stored row with the supplied elements, in list order.
            set
            {
                // The supplied list becomes the cached instance, so a later read of the getter
                // clears and refills that caller's list.
                m_RatingTableSetupCollection = value;
                ICollectionFieldListManager rtsCollection = (ICollectionFieldListManager) ElementManager.RatingTableSetupField.GetValue(Id);
                // Deletes row 0 repeatedly until the collection is empty, which removes rows
                // without depending on the ids shifting.
                while (rtsCollection.Count != 0)
                {
                    rtsCollection.Delete(0);
                }
                
                IEditField fieldId = (IEditField)rtsCollection.Field("FieldID");
                IEditField minimum = (IEditField)rtsCollection.Field("Minimum");
                IEditField maximum = (IEditField)rtsCollection.Field("Maximum");
                IEditField increment = (IEditField)rtsCollection.Field("Increment");
                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the id of the new row, and the four column values are written
                    // under that id.
                    int id = rtsCollection.Add();
                    fieldId.SetValue(id, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    minimum.SetValue(id, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    maximum.SetValue(id, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    increment.SetValue(id, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                // Writes the edited collection back to the element's field.
                ElementManager.RatingTableSetupField.SetValue(Id, rtsCollection);
            }
        }

        /// <summary>
        /// Manning's method is the only friction method this element accepts.
        /// </summary>
        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                return m_SelectedFrictionMethod;
            }
            set
            {
                // The assigned value is ignored and Manning's is stored instead.
                m_SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
            }
        }
        
        /// <summary>
        /// Not cached; this stored option is passed to every combination calculator call that works
        /// out depth or lengths.
        /// </summary>
        public CombinationCalculationOption CombinationCalculationOption
        {
            get
            {
                return (Syrofen.Hydraulics.InletElements.CombinationCalculationOption)ElementManager.CombinationCalculationOptionField.GetValue(Id);
            }
            set
            {
                ElementManager.CombinationCalculationOptionField.SetValue(Id, value);
            }
        }

        #endregion
        #region Helpers

        /// <summary>
        /// A new worksheet of this kind solves for spread.
        /// </summary>
        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get
            {
                return WorksheetSolveFor.Spread;
            }
        }

        /// <summary>
        /// Casts the base manager to the combination-inlet manager so the typed field accessors can
        /// be used.
        /// </summary>
        private CombinationInletInSagWorksheetElementManager ElementManager
        {
            get
            {
                return (CombinationInletInSagWorksheetElementManager)Manager;
            }
        }
        #endregion

        #region Fields

        private SelectedFrictionMethod m_SelectedFrictionMethod;
		/// <summary>
		/// NaN marks a value that has not been loaded or computed yet; every lazy getter tests for
		/// it.
		/// </summary>
		private double m_Discharge = double.NaN;
        private double m_Spread = double.NaN;
        private double m_GutterWidth = double.NaN;
        private double m_GutterCrossSlope = double.NaN;
        private double m_RoadCrossSlope = double.NaN;
        private double m_LocalDepression = double.NaN;
        private double m_LocalDepressionWidth = double.NaN;
        private double m_GrateWidth = double.NaN;
        private double m_GrateLength = double.NaN;
        private double m_Clogging = double.NaN; 
        private double m_CurbOpeningLength = double.NaN;
        private double m_OpeningHeight = double.NaN;
        private double m_ThroatInclineAngle = double.NaN;
        private double m_Depth = double.NaN;
        private double m_GutterDepression = double.NaN;
        private double m_TotalDepression = double.NaN;
        private double m_OpenGrateArea = double.NaN;
        private double m_ActiveGrateWeirLength = double.NaN;
        private ArrayList m_RatingTableSetupCollection= new ArrayList();
        /// <summary>
        /// Calculator instances owned by this element and used by the derived properties.
        /// </summary>
        ComboInletInSag m_CombinationInletInSagCalculator = new ComboInletInSag();
        ConventionalGutterSection m_GutterSectionCalculator = new ConventionalGutterSection();
        GrateInletInSag m_GrateInletInSagCalculator = new GrateInletInSag();
        CurbInletInSag m_CurbInletInSagCalculator = new CurbInletInSag();

		#endregion
    }
}
