/*
 * Holds the per-element data for generic weir worksheets as named support element fields. It
 * creates the GenericWeirWorksheetElement objects that read and write those fields by Id. Each
 * IEditField accessor resolves its field by name on first use and caches the handle. Copy
 * duplicates one element's values onto another, and the IDictionary methods expose each field's
 * GetValues result.
 */
using System.Collections;

namespace Syrofen.FlowMaster.Domain
{
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.FlowMaster.Domain;

    public class GenericWeirWorksheetElementManager : WorksheetElementManager
    {
        #region Class Member Variable Declarations

        /// <summary>
        /// Each handle starts null and is filled by its matching accessor the first time that
        /// accessor is read.
        /// </summary>
        private IEditField m_discharge;
        private IEditField m_headwaterElevation;
        private IEditField m_crestElevation;
        private IEditField m_dischargecoefficient;
        private IEditField m_crestLength;
        private IEditField m_headwaterHeightAboveCrest;
        private IEditField m_flowArea;
        private IEditField m_velocity;
        private IEditField m_wettedPerimeter;
        private IEditField m_topWidth;
        #endregion

        #region Constructors

        public GenericWeirWorksheetElementManager(IDomainDataSet domainDataSet, 
            Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base (domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        #endregion

        #region Methods

        public override void Copy(int destinationID, int sourceID)
        {
            //Copy base-class fields
            base.Copy(destinationID, sourceID);
           
            CrestElevationField.SetValue(destinationID, CrestElevationField.GetValue(sourceID));
            CrestLengthField.SetValue(destinationID, CrestLengthField.GetValue(sourceID));
            WeirCoefficientField.SetValue(destinationID, WeirCoefficientField.GetValue(sourceID));
            DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
            FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
            HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
            HeadwaterHeightAboveCrestField.SetValue(destinationID, HeadwaterHeightAboveCrestField.GetValue(sourceID));
            TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
            VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
            WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));

        }

        #region Virtual Methods
        protected override IModelingElement NewModelingElement(int aid)
        {
            // Each element gets this manager, and its properties cast Manager back to this type to
            // reach the fields below.
            return new GenericWeirWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }
        #endregion

        /// <summary>
        /// This method is empty, so construction resolves no fields; the accessors do it on demand.
        /// </summary>
        private void AssignFields()
        {
        }
        #endregion        
        
        #region Accessors: Fields

        public IEditField DischargeField
        {
            get
            {
                // The field is looked up by name only on first access, and later reads return the
                // cached handle. The cast requires the named field to be an IEditField. The other
                // accessors follow the same pattern.
                if (m_discharge == null)
                {
                    m_discharge = (IEditField)SupportElementField("Discharge");
                }
                return m_discharge;
            }
        }

        public IEditField HeadwaterElevationField
        {
            get
            {
                if (m_headwaterElevation == null)
                {
                    m_headwaterElevation = (IEditField)SupportElementField("HeadwaterElevation");
                }
                return m_headwaterElevation;
            }
        }

        public IEditField CrestElevationField
        {
            get
            {
                if (m_crestElevation == null)
                {
                    m_crestElevation = (IEditField)SupportElementField("CrestElevation");
                }
                return m_crestElevation;
            }
        }

        public IEditField WeirCoefficientField
        {
            get
            {
                if (m_dischargecoefficient == null)
                {
                    // The WeirCoefficient field handle is held in m_dischargecoefficient.
                    m_dischargecoefficient = (IEditField)SupportElementField("WeirCoefficient");
                }
                return m_dischargecoefficient;
            }
        }

        public IEditField CrestLengthField
        {
           get
            {
                if (m_crestLength == null)
                {
                    m_crestLength = (IEditField)SupportElementField("CrestLength");
                }
                return m_crestLength;
            }
        }

        public IEditField HeadwaterHeightAboveCrestField
        {
            get
            {
                if (m_headwaterHeightAboveCrest == null)
                {
                    m_headwaterHeightAboveCrest = (IEditField)SupportElementField("HeadwaterHeightAboveCrest");
                }
                return m_headwaterHeightAboveCrest;
            }
        }

        public IEditField FlowAreaField
        {
            get
            {
                if (m_flowArea == null)
                {
                    m_flowArea = (IEditField)SupportElementField("FlowArea"); 
                }
                return m_flowArea;
            }
        }

        public IEditField VelocityField
        {
            get
            {
                if (m_velocity == null)
                {
                    m_velocity = (IEditField)SupportElementField("Velocity");
                }
                return m_velocity;
            }
        }

        public IEditField WettedPerimeterField
        {
            get
            {
                if (m_wettedPerimeter == null)
                {
                    m_wettedPerimeter = (IEditField)SupportElementField("WettedPerimeter");
                }
                return m_wettedPerimeter;
            }
        }

         public IEditField TopWidthField
        {
            get
            {
                if (m_topWidth == null)
                {
                    m_topWidth = (IEditField)SupportElementField("TopWidth");
                }
                return m_topWidth;
            }
        }
        #endregion

		/// <summary>
		/// Resolves DischargeField if needed and returns its GetValues result; each method below
		/// does the same for its own field.
		/// </summary>
		public IDictionary Discharge()
        {
            return DischargeField.GetValues();
        }

        public IDictionary HeadwaterElevation()
        {
            return HeadwaterElevationField.GetValues();
        }

        public IDictionary CrestElevation()
        {
            return CrestElevationField.GetValues();
        }

        public IDictionary WeirCoefficient()
        {
            return WeirCoefficientField.GetValues();
        }

        public IDictionary CrestLength()
        {
            return CrestLengthField.GetValues();
        }

        public IDictionary HeadwaterHeightAboveCrest()
        {
            return HeadwaterHeightAboveCrestField.GetValues();
        }

        public IDictionary FlowArea()
        {
            return FlowAreaField.GetValues();
        }

        public IDictionary Velocity()
        {
            return VelocityField.GetValues();
        }

        public IDictionary WettedPerimeter()
        {
            return WettedPerimeterField.GetValues();
        }

        public IDictionary TopWidth()
        {
            return TopWidthField.GetValues();
        }
	}
}
