#pragma warning disable 1591
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    /// <summary>
    /// Builds on WorksheetElementManager, which supplies the data set, the support data broker and
    /// the SupportElementField name lookup that every property below relies on.
    /// </summary>
    public class CombinationInletInSagWorksheetElementManager : WorksheetElementManager
    {
        /// <summary>
        /// Reads each value from sourceID and writes it to destinationID, so a value is copied as
        /// the field's GetValue returns it. Adding a field to the class without adding a line here
        /// leaves that value uncopied.
        /// </summary>
        public override void Copy(int destinationID, int sourceID)
        {
            // The base copy runs first; the field lines that follow then set these 21 values on
            // the destination.
            base.Copy(destinationID, sourceID);
            // The lines below follow alphabetical order rather than the order of the Fields
            // region, so checking coverage means matching names, not positions.
            ActiveGrateWeirLengthField.SetValue(destinationID, ActiveGrateWeirLengthField.GetValue(sourceID));
            CloggingField.SetValue(destinationID, CloggingField.GetValue(sourceID));
            CombinationCalculationOptionField.SetValue(destinationID, CombinationCalculationOptionField.GetValue(sourceID));
            CurbOpeningLengthField.SetValue(destinationID, CurbOpeningLengthField.GetValue(sourceID));
            CurbThroatTypeField.SetValue(destinationID, CurbThroatTypeField.GetValue(sourceID));
            DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
            DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
            GrateLengthField.SetValue(destinationID, GrateLengthField.GetValue(sourceID));
            GrateTypeField.SetValue(destinationID, GrateTypeField.GetValue(sourceID));
            GrateWidthField.SetValue(destinationID, GrateWidthField.GetValue(sourceID));
            GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
            GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
            GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
            LocalDepressionField.SetValue(destinationID, LocalDepressionField.GetValue(sourceID));
            LocalDepressionWidthField.SetValue(destinationID, LocalDepressionWidthField.GetValue(sourceID));
            OpenGrateAreaField.SetValue(destinationID, OpenGrateAreaField.GetValue(sourceID));
            OpeningHeightField.SetValue(destinationID, OpeningHeightField.GetValue(sourceID));
            RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
            SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
            ThroatInclineAngleField.SetValue(destinationID, ThroatInclineAngleField.GetValue(sourceID));
            TotalDepressionField.SetValue(destinationID, TotalDepressionField.GetValue(sourceID));
        }

        /// <summary>
        /// Factory the base manager calls for a new element ID. It passes this manager and the same
        /// data broker so the element can reach these fields.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new CombinationInletInSagWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }

        /// <summary>
        /// AssignFields has an empty body, so the constructor resolves no fields. Each field is
        /// looked up by name the first time its property is read.
        /// </summary>
        public CombinationInletInSagWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker) => AssignFields();

        /// <summary>
        /// Any field set up here would have to be in place before the property getters are first
        /// read.
        /// </summary>
        private void AssignFields()
        {

            }
        #region Fields

		/// <summary>
		/// Cache for the Discharge field. It stays null until DischargeField is first read.
		/// </summary>
		private IEditField m_discharge;
		/// <summary>
		/// Lazy getter. The first read casts the result of SupportElementField("Discharge") to
		/// IEditField and stores it, and later reads return the cached object without another
		/// lookup.
		/// </summary>
		public IEditField DischargeField
		{
			get 
			{
				// The name lookup runs only while the cache is null. If it yields null, the cache
				// stays null and the lookup runs again on the next read.
				if (m_discharge == null)
					m_discharge = (IEditField)SupportElementField("Discharge");
					// This return is not part of the if, despite its indent, so it runs on every
					// read, whether or not a lookup just happened.
					return m_discharge;
			}
		}


		/// <summary>
		/// The remaining 20 field pairs below repeat the Discharge pattern, each with its own cache
		/// and a name string that matches its property name.
		/// </summary>
		private IEditField m_spread;
		public IEditField SpreadField
		{
			get 
			{
				if (m_spread == null)
					m_spread = (IEditField)SupportElementField("Spread");
					return m_spread;
			}
		}


		private IEditField m_gutterwidth;
		public IEditField GutterWidthField
		{
			get 
			{
				if (m_gutterwidth == null)
					m_gutterwidth = (IEditField)SupportElementField("GutterWidth");
					return m_gutterwidth;
			}
		}


		private IEditField m_guttercrossslope;
		public IEditField GutterCrossSlopeField
		{
			get 
			{
				if (m_guttercrossslope == null)
					m_guttercrossslope = (IEditField)SupportElementField("GutterCrossSlope");
					return m_guttercrossslope;
			}
		}


		private IEditField m_roadcrossslope;
		public IEditField RoadCrossSlopeField
		{
			get 
			{
				if (m_roadcrossslope == null)
					m_roadcrossslope = (IEditField)SupportElementField("RoadCrossSlope");
					return m_roadcrossslope;
			}
		}


		private IEditField m_localdepression;
		public IEditField LocalDepressionField
		{
			get 
			{
				if (m_localdepression == null)
					m_localdepression = (IEditField)SupportElementField("LocalDepression");
					return m_localdepression;
			}
		}


		private IEditField m_localdepressionwidth;
		public IEditField LocalDepressionWidthField
		{
			get 
			{
				if (m_localdepressionwidth == null)
					m_localdepressionwidth = (IEditField)SupportElementField("LocalDepressionWidth");
					return m_localdepressionwidth;
			}
		}


		private IEditField m_gratewidth;
		public IEditField GrateWidthField
		{
			get 
			{
				if (m_gratewidth == null)
					m_gratewidth = (IEditField)SupportElementField("GrateWidth");
					return m_gratewidth;
			}
		}


		private IEditField m_gratelength;
		public IEditField GrateLengthField
		{
			get 
			{
				if (m_gratelength == null)
					m_gratelength = (IEditField)SupportElementField("GrateLength");
					return m_gratelength;
			}
		}


		/// <summary>
		/// GrateType and the other 20 fields are all cast to IEditField, so a lookup that returns
		/// something else fails the cast on first access.
		/// </summary>
		private IEditField m_gratetype;
		public IEditField GrateTypeField
		{
			get 
			{
				if (m_gratetype == null)
					m_gratetype = (IEditField)SupportElementField("GrateType");
					return m_gratetype;
			}
		}


		private IEditField m_clogging;
		public IEditField CloggingField
		{
			get 
			{
				if (m_clogging == null)
					m_clogging = (IEditField)SupportElementField("Clogging");
					return m_clogging;
			}
		}


		private IEditField m_curbopeninglength;
		public IEditField CurbOpeningLengthField
		{
			get 
			{
				if (m_curbopeninglength == null)
					m_curbopeninglength = (IEditField)SupportElementField("CurbOpeningLength");
					return m_curbopeninglength;
			}
		}


		private IEditField m_openingheight;
		public IEditField OpeningHeightField
		{
			get 
			{
				if (m_openingheight == null)
					m_openingheight = (IEditField)SupportElementField("OpeningHeight");
					return m_openingheight;
			}
		}


		private IEditField m_curbthroattype;
		public IEditField CurbThroatTypeField
		{
			get 
			{
				if (m_curbthroattype == null)
					m_curbthroattype = (IEditField)SupportElementField("CurbThroatType");
					return m_curbthroattype;
			}
		}


		private IEditField m_throatinclineangle;
		public IEditField ThroatInclineAngleField
		{
			get 
			{
				if (m_throatinclineangle == null)
					m_throatinclineangle = (IEditField)SupportElementField("ThroatInclineAngle");
					return m_throatinclineangle;
			}
		}


		private IEditField m_depth;
		public IEditField DepthField
		{
			get 
			{
				if (m_depth == null)
					m_depth = (IEditField)SupportElementField("Depth");
					return m_depth;
			}
		}


		private IEditField m_gutterdepression;
		public IEditField GutterDepressionField
		{
			get 
			{
				if (m_gutterdepression == null)
					m_gutterdepression = (IEditField)SupportElementField("GutterDepression");
					return m_gutterdepression;
			}
		}


		/// <summary>
		/// TotalDepression is a separate stored field. Nothing here derives it from
		/// GutterDepression or LocalDepression, and Copy transfers it as its own value.
		/// </summary>
		private IEditField m_totaldepression;
		public IEditField TotalDepressionField
		{
			get 
			{
				if (m_totaldepression == null)
					m_totaldepression = (IEditField)SupportElementField("TotalDepression");
					return m_totaldepression;
			}
		}


		private IEditField m_opengratearea;
		public IEditField OpenGrateAreaField
		{
			get 
			{
				if (m_opengratearea == null)
					m_opengratearea = (IEditField)SupportElementField("OpenGrateArea");
					return m_opengratearea;
			}
		}


		private IEditField m_activegrateweirlength;
		public IEditField ActiveGrateWeirLengthField
		{
			get 
			{
				if (m_activegrateweirlength == null)
					m_activegrateweirlength = (IEditField)SupportElementField("ActiveGrateWeirLength");
					return m_activegrateweirlength;
			}
		}


		/// <summary>
		/// This is the last field in this region, and Copy also transfers it.
		/// </summary>
		private IEditField m_combinationcalculationoption;
		public IEditField CombinationCalculationOptionField
		{
			get 
			{
				// A wrong name string here, as with any field, would resolve a different field or
				// none, and no compile-time check catches it.
				if (m_combinationcalculationoption == null)
					m_combinationcalculationoption = (IEditField)SupportElementField("CombinationCalculationOption");
					return m_combinationcalculationoption;
			}
		}


        #endregion Fields

        #region getters and setters


		/// <summary>
		/// Each method in this region reads its field property, resolving the field on first use.
		/// It then returns that field's GetValues dictionary, which covers many elements at once
		/// instead of the single ID that GetValue takes.
		/// </summary>
		public IDictionary Discharge() {return DischargeField.GetValues();}
			

		public IDictionary Spread() {return SpreadField.GetValues();}
			

		public IDictionary GutterWidth() {return GutterWidthField.GetValues();}
			

		public IDictionary GutterCrossSlope() {return GutterCrossSlopeField.GetValues();}
			

		public IDictionary RoadCrossSlope() {return RoadCrossSlopeField.GetValues();}
			

		public IDictionary LocalDepression() {return LocalDepressionField.GetValues();}
			

		public IDictionary LocalDepressionWidth() {return LocalDepressionWidthField.GetValues();}
			

		public IDictionary GrateWidth() {return GrateWidthField.GetValues();}
			

		public IDictionary GrateLength() {return GrateLengthField.GetValues();}
			

		/// <summary>
		/// Returns the values as GetValues gives them, with no conversion here. For the type-like
		/// fields, such as GrateType and CurbThroatType, callers interpret the stored entries
		/// themselves.
		/// </summary>
		public IDictionary GrateType() {return GrateTypeField.GetValues();}
			

		public IDictionary Clogging() {return CloggingField.GetValues();}
			

		public IDictionary CurbOpeningLength() {return CurbOpeningLengthField.GetValues();}
			

		public IDictionary OpeningHeight() {return OpeningHeightField.GetValues();}
			

		public IDictionary CurbThroatType() {return CurbThroatTypeField.GetValues();}
			

		public IDictionary ThroatInclineAngle() {return ThroatInclineAngleField.GetValues();}
			

		public IDictionary Depth() {return DepthField.GetValues();}
			

		public IDictionary GutterDepression() {return GutterDepressionField.GetValues();}
			

		public IDictionary TotalDepression() {return TotalDepressionField.GetValues();}
			

		public IDictionary OpenGrateArea() {return OpenGrateAreaField.GetValues();}
			

		public IDictionary ActiveGrateWeirLength() {return ActiveGrateWeirLengthField.GetValues();}
			

		/// <summary>
		/// Like the other 20 methods, this one only reads. Writes go through the field's SetValue,
		/// as Copy does.
		/// </summary>
		public IDictionary CombinationCalculationOption() {return CombinationCalculationOptionField.GetValues();}
			

		#endregion getters and setters
    }
}
