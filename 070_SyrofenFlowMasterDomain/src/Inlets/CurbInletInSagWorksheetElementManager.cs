/*
 * Manages storage for curb-inlet-in-sag worksheet elements. It creates
 * CurbInletInSagWorksheetElement instances bound to itself and exposes one edit field for each
 * stored attribute. It also copies those attributes between element ids. Each field property looks
 * up its field by name through SupportElementField on first use and then keeps it, so elements can
 * read and write values by Id without repeating the lookup. The parameterless IDictionary methods
 * return each field's GetValues result.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    public class CurbInletInSagWorksheetElementManager : WorksheetElementManager
    {
        /// <summary>
        /// Fields are not resolved here; each one is looked up the first time its property is read.
        /// </summary>
        public CurbInletInSagWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        /// <summary>
        /// Runs the base copy first, then copies each of the fourteen attributes declared in this
        /// class from sourceID to destinationID through GetValue and SetValue. Computed results
        /// such as Depth are copied too, but an element built for the destination still
        /// recalculates Depth on first read, since its getter ignores the stored depth. An
        /// attribute added to this class needs its own line here, or it will not be copied.
        /// </summary>
        public override void Copy(int destinationID, int sourceID)
        {
            base.Copy(destinationID, sourceID);
            CurbOpeningLengthField.SetValue(destinationID, CurbOpeningLengthField.GetValue(sourceID));
            CurbThroatTypeField.SetValue(destinationID, CurbThroatTypeField.GetValue(sourceID));
            DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
            DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
            GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
            GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
            GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
            LocalDepressionField.SetValue(destinationID, LocalDepressionField.GetValue(sourceID));
            LocalDepressionWidthField.SetValue(destinationID, LocalDepressionWidthField.GetValue(sourceID));
            OpeningHeightField.SetValue(destinationID, OpeningHeightField.GetValue(sourceID));
            RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
            SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
            ThroatInclineAngleField.SetValue(destinationID, ThroatInclineAngleField.GetValue(sourceID));
            TotalDepressionField.SetValue(destinationID, TotalDepressionField.GetValue(sourceID));
        }

        /// <summary>
        /// Passing this manager lets the element cast its Manager to this type, which every element
        /// property needs.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        { 
            return new CurbInletInSagWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }

        /// <summary>
        /// Caches for the resolved fields; each stays null until its property is first read.
        /// </summary>
        private IEditField m_discharge;
        private IEditField m_spread;
        private IEditField m_gutterwidth;
        private IEditField m_guttercrossslope;
        private IEditField m_roadcrossslope;
        private IEditField m_curbopeninglength;
        private IEditField m_openingheight;
        private IEditField m_localdepression;
        private IEditField m_localdepressionwidth;
        private IEditField m_curbthroattype;
        private IEditField m_throatinclineangle;
        private IEditField m_depth;
        private IEditField m_gutterdepression;
        private IEditField m_totaldepression;

        private void AssignFields()
        {
        }

        /// <summary>
        /// Resolves the Discharge field by name on first read and reuses it afterwards. The cast
        /// throws InvalidCastException if the field found does not implement IEditField. If the
        /// lookup yields null, the next read tries again. The thirteen properties that follow use
        /// the same pattern with their own names.
        /// </summary>
        public IEditField DischargeField
        {
            get
            {
                if (m_discharge == null)
                {
                    m_discharge = (IEditField)SupportElementField("Discharge");
                }
                return m_discharge;
            }
        }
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
        public IEditField GutterWidthField
        {
            get
            {
                if (m_gutterwidth == null)
                {
                    m_gutterwidth = (IEditField)SupportElementField("GutterWidth");
                }
                return m_gutterwidth;
            }
        }
        public IEditField GutterCrossSlopeField
        {
            get
            {
                if (m_guttercrossslope == null)
                {
                    m_guttercrossslope = (IEditField)SupportElementField("GutterCrossSlope");
                }
                return m_guttercrossslope;
            }
        }
        public IEditField RoadCrossSlopeField
        {
            get
            {
                if (m_roadcrossslope == null)
                {
                    m_roadcrossslope = (IEditField)SupportElementField("RoadCrossSlope");
                }
                return m_roadcrossslope;
            }
        }
        public IEditField CurbOpeningLengthField
        {
            get
            {
                if (m_curbopeninglength == null)
                {
                    m_curbopeninglength = (IEditField)SupportElementField("CurbOpeningLength");
                }
                return m_curbopeninglength;
            }
        }
        public IEditField OpeningHeightField
        {
            get
            {
                if (m_openingheight == null)
                {
                    m_openingheight = (IEditField)SupportElementField("OpeningHeight");
                }
                return m_openingheight;
            }
        }
        /// <summary>
        /// The element casts values from this field to CurbThroatType on every read and never
        /// caches them.
        /// </summary>
        public IEditField CurbThroatTypeField
        {
            get
            {
                if (m_curbthroattype == null)
                {
                    m_curbthroattype = (IEditField)SupportElementField("CurbThroatType");
                }
                return m_curbthroattype;
            }
        }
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
        /// <summary>
        /// The element overwrites this field with 90 or 0 when the throat type is VERTICAL or
        /// HORIZONTAL.
        /// </summary>
        public IEditField ThroatInclineAngleField
        {
            get
            {
                if (m_throatinclineangle == null)
                {
                    m_throatinclineangle = (IEditField)SupportElementField("ThroatInclineAngle");
                }
                return m_throatinclineangle;
            }
        }
        /// <summary>
        /// Written by the element after each depth calculation or assignment; the element never
        /// reads it.
        /// </summary>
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
        public IEditField GutterDepressionField
        {
            get
            {
                if (m_gutterdepression == null)
                {
                    m_gutterdepression = (IEditField)SupportElementField("GutterDepression");
                }
                return m_gutterdepression;
            }
        }
        public IEditField TotalDepressionField
        {
            get
            {
                if (m_totaldepression == null)
                {
                    m_totaldepression = (IEditField)SupportElementField("TotalDepression");
                }
                return m_totaldepression;
            }
        }

        /// <summary>
        /// Each method from here takes no element id and returns GetValues of the matching field,
        /// unlike the element, which reads one Id at a time. Nothing here is cached.
        /// </summary>
        public IDictionary Discharge()
        {
            return DischargeField.GetValues();
        }

        public IDictionary Spread()
        {
            return SpreadField.GetValues();
        }

        public IDictionary GutterWidth()
        {
            return GutterWidthField.GetValues();
        }

        public IDictionary GutterCrossSlope()
        {
            return GutterCrossSlopeField.GetValues();
        }

        public IDictionary RoadCrossSlope()
        {
            return RoadCrossSlopeField.GetValues();
        }

        public IDictionary CurbOpeningLength()
        {
            return CurbOpeningLengthField.GetValues();
        }

        public IDictionary OpeningHeight()
        {
            return OpeningHeightField.GetValues();
        }

        /// <summary>
        /// Values are returned as stored, without the cast to CurbThroatType that the element
        /// applies.
        /// </summary>
        public IDictionary CurbThroatType()
        {
            return CurbThroatTypeField.GetValues();
        }

        public IDictionary LocalDepression()
        {
            return LocalDepressionField.GetValues();
        }

        public IDictionary LocalDepressionWidth()
        {
            return LocalDepressionWidthField.GetValues();
        }

        public IDictionary ThroatInclineAngle()
        {
            return ThroatInclineAngleField.GetValues();
        }

        /// <summary>
        /// Holds only depths that elements have written, because the element computes depth rather
        /// than loading it.
        /// </summary>
        public IDictionary Depth()
        {
            return DepthField.GetValues();
        }

        public IDictionary GutterDepression()
        {
            return GutterDepressionField.GetValues();
        }

        public IDictionary TotalDepression()
        {
            return TotalDepressionField.GetValues();
        }


    }
}
