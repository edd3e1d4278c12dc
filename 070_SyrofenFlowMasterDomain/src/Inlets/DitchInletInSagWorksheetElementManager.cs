/*
 * Gives the ditch-inlet-in-sag worksheet elements typed access to their stored columns. Each
 * IEditField property looks its column up by name through SupportElementField on first use and
 * keeps the result. Each element reads and writes its own row through these properties, using its
 * Id. NewModelingElement is the factory that ties new elements to this manager, and Copy
 * duplicates one element's stored values into another. The parameterless methods hand back one
 * column's values for all elements at once.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// FlowMaster ditch inlet in sag collection.
	/// </summary>
	public class DitchInletInSagWorksheetElementManager : WorksheetElementManager
	{
        //private members
        private IEditField m_discharge, m_spread, m_leftsideslope, m_rightsideslope, m_bottomwidth;
        /// <summary>
        /// Every handle starts null and is filled by its property on first access.
        /// </summary>
        private IEditField m_gratewidth, m_gratelength, m_localdepression, m_localdepressionwidth;
        private IEditField m_gratetype, m_clogging, m_depth, m_wettedperimeter, m_topwidth;
        private IEditField m_opengratearea, m_activegrateweirlength;
 
        /// <summary>
        /// The base class is built first, so its data set and broker exist before any field is
        /// resolved.
        /// </summary>
        public DitchInletInSagWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet,supportElementManagerDataBroker)	//Constructor
		{
            // AssignFields has an empty body, so each field is still resolved lazily by its own
            // property.
            AssignFields();
		}

        /// <summary>
        /// After base.Copy, moves the stored value of each of this class's sixteen fields from
        /// sourceID to destinationID. Inputs such as Discharge and computed results such as Depth
        /// are copied alike.
        /// </summary>
        public override void Copy(int destinationID, int sourceID)
        {
            // Base-class fields are copied before the ones specific to this class.
            base.Copy(destinationID, sourceID);
            // Each call moves one value independently, so the order of the calls below does not
            // change the outcome.
            ActiveGrateWeirLengthField.SetValue(destinationID, ActiveGrateWeirLengthField.GetValue(sourceID));
            BottomWidthField.SetValue(destinationID, BottomWidthField.GetValue(sourceID));
            CloggingField.SetValue(destinationID, CloggingField.GetValue(sourceID));
            DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
            DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
            GrateLengthField.SetValue(destinationID, GrateLengthField.GetValue(sourceID));
            GrateTypeField.SetValue(destinationID, GrateTypeField.GetValue(sourceID));
            GrateWidthField.SetValue(destinationID, GrateWidthField.GetValue(sourceID));
            LeftSideSlopeField.SetValue(destinationID, LeftSideSlopeField.GetValue(sourceID));
            LocalDepressionField.SetValue(destinationID, LocalDepressionField.GetValue(sourceID));
            LocalDepressionWidthField.SetValue(destinationID, LocalDepressionWidthField.GetValue(sourceID));
            OpenGrateAreaField.SetValue(destinationID, OpenGrateAreaField.GetValue(sourceID));
            RightSideSlopeField.SetValue(destinationID, RightSideSlopeField.GetValue(sourceID));
            SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
            TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
            WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
        }

        /// <summary>
        /// Called with the new element's id. It hands this manager and the broker to the element,
        /// so that element's property reads and writes reach these fields.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
    	{
			return new DitchInletInSagWorksheetElement(aid,this,SupportElementManagerDataBroker);
		}

        // private methods
        private void AssignFields()
        {
        }

        #region Syrofen methods

        //Discharge
        public IEditField DischargeField
        {
            get
            {
                // The lookup normally happens once. If SupportElementField returns null, the cast
                // yields null and the lookup runs again on the next access. The cast throws
                // InvalidCastException when the object found is not an IEditField.
                if (m_discharge == null)
                {
                    m_discharge = (IEditField)SupportElementField("Discharge");
                }
                return m_discharge;
            }
        }
        
        //Spread
        public IEditField SpreadField
        {
            get
            {
                if (m_spread == null)
                {
                    m_spread = (IEditField)SupportElementField("Spread");
                }
                return m_spread;
            }
        }

        //LeftSideSlope
        public IEditField LeftSideSlopeField
        {
            get
            {
                if (m_leftsideslope == null)
                {
                    // Same lazy pattern as DischargeField; only the column name and the backing
                    // member differ.
                    m_leftsideslope = (IEditField)SupportElementField("LeftSideSlope");
                }
                return m_leftsideslope;
            }
        }

        //RightSideSlope
        public IEditField RightSideSlopeField
        {
            get
            {
                if (m_rightsideslope == null)
                {
                    m_rightsideslope = (IEditField)SupportElementField("RightSideSlope");
                }
                return m_rightsideslope;
            }
        }

        //BottomWidth
        public IEditField BottomWidthField
        {
            get
            {
                if (m_bottomwidth == null)
                {
                    m_bottomwidth = (IEditField)SupportElementField("BottomWidth");
                }
                return m_bottomwidth;
            }
        }

        //GrateWidth
        public IEditField GrateWidthField
        {
            get
            {
                if (m_gratewidth == null)
                {
                    m_gratewidth = (IEditField)SupportElementField("GrateWidth");
                }
                return m_gratewidth;
            }
        }

        //GrateLength
        public IEditField GrateLengthField
        {
            get
            {
                if (m_gratelength == null)
                {
                    m_gratelength = (IEditField)SupportElementField("GrateLength");
                }
                return m_gratelength;
            }
        }

        //LocalDepression
        public IEditField LocalDepressionField
        {
            get
            {
                if (m_localdepression == null)
                {
                    m_localdepression = (IEditField)SupportElementField("LocalDepression");
                }
                return m_localdepression;
            }
        }

        //LocalDepressionWidth
        public IEditField LocalDepressionWidthField
        {
            get
            {
                if (m_localdepressionwidth == null)
                {
                    m_localdepressionwidth = (IEditField)SupportElementField("LocalDepressionWidth");
                }
                return m_localdepressionwidth;
            }
        }

        //GrateType
        public IEditField GrateTypeField
        {
            get
            {
                if (m_gratetype == null)
                {
                    m_gratetype = (IEditField)SupportElementField("GrateType");
                }
                return m_gratetype;
            }
        }

        //Clogging
        public IEditField CloggingField
        {
            get
            {
                if (m_clogging == null)
                {
                    m_clogging = (IEditField)SupportElementField("Clogging");
                }
                return m_clogging;
            }
        }

        //Depth
        public IEditField DepthField
        {
            get
            {
                if (m_depth == null)
                {
                    m_depth = (IEditField)SupportElementField("Depth");
                }
                return m_depth;
            }
        }

        //WettedPerimeter
        public IEditField WettedPerimeterField
        {
            get
            {
                if (m_wettedperimeter == null)
                {
                    m_wettedperimeter = (IEditField)SupportElementField("WettedPerimeter");
                }
                return m_wettedperimeter;
            }
        }

        //TopWidth
        public IEditField TopWidthField
        {
            get
            {
                if (m_topwidth == null)
                {
                    m_topwidth = (IEditField)SupportElementField("TopWidth");
                }
                return m_topwidth;
            }
        }

        //OpenGrateArea
        public IEditField OpenGrateAreaField
        {
            get
            {
                if (m_opengratearea == null)
                {
                    m_opengratearea = (IEditField)SupportElementField("OpenGrateArea");
                }
                return m_opengratearea;
            }
        }

        //ActiveGrateWeirLength
        public IEditField ActiveGrateWeirLengthField
        {
            get
            {
                if (m_activegrateweirlength == null)
                {
                    m_activegrateweirlength = (IEditField)SupportElementField("ActiveGrateWeirLength");
                }
                return m_activegrateweirlength;
            }
        }

        /// <summary>
        /// Returns every element's discharge as one dictionary rather than a single element's
        /// value; the element class reads its own value with GetValue(Id) instead. All sixteen
        /// methods below share this shape: resolve the field, then return GetValues.
        /// </summary>
        public IDictionary Discharge()
        {
            return DischargeField.GetValues();
        }

        public IDictionary Spread()
        {
            return SpreadField.GetValues();
        }

        public IDictionary LeftSideSlope()
        {
            return LeftSideSlopeField.GetValues();
        }

        public IDictionary RightSideSlope()
        {
            return RightSideSlopeField.GetValues();
        }

        public IDictionary BottomWidth()
        {
            return BottomWidthField.GetValues();
        }

        public IDictionary GrateWidth()
        {
            return GrateWidthField.GetValues();
        }

        public IDictionary GrateLength()
        {
            return GrateLengthField.GetValues();
        }

        public IDictionary LocalDepression()
        {
            return LocalDepressionField.GetValues();
        }

        public IDictionary LocalDepressionWidth()
        {
            return LocalDepressionWidthField.GetValues();
        }

        public IDictionary GrateType()
        {
            return GrateTypeField.GetValues();
        }

        public IDictionary Clogging()
        {
            return CloggingField.GetValues();
        }

        /// <summary>
        /// Depth, WettedPerimeter, TopWidth, OpenGrateArea and ActiveGrateWeirLength are written by
        /// an element's getters once computed, or by Copy. Their dictionaries therefore show the
        /// values each element last stored.
        /// </summary>
        public IDictionary Depth()
        {
            return DepthField.GetValues();
        }

        public IDictionary WettedPerimeter()
        {
            return WettedPerimeterField.GetValues();
        }

        public IDictionary TopWidth()
        {
            return TopWidthField.GetValues();
        }

        public IDictionary OpenGrateArea()
        {
            return OpenGrateAreaField.GetValues();
        }

        public IDictionary ActiveGrateWeirLength()
        {
            return ActiveGrateWeirLengthField.GetValues();
        }

        #endregion
    }
}
