/*
 * Supplies the field accessors behind GrateInletInSagWorksheetElement. Each of the sixteen inlet
 * values is an IEditField looked up by name through SupportElementField the first time it is
 * requested, then kept for later calls. Elements created by NewModelingElement read and write
 * per-id values through these properties, while the methods at the end return each field's
 * GetValues result directly. Copy extends the base copy so that all sixteen fields also move from
 * the source id to the destination id.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// One set of field objects is shared by every element this manager creates, and elements reach
	/// it by casting their Manager back to this type.
	/// </summary>
	public class GrateInletInSagWorksheetElementManager : Syrofen.FlowMaster.Domain.WorksheetElementManager
	{
		#region Field initialization

		/// <summary>
		/// Each of these starts null and is filled on first access by its property below. If the
		/// lookup returns null, the field stays null and the lookup repeats on the next access.
		/// </summary>
		private Support.Support.IEditField m_discharge;
		private Support.Support.IEditField m_spread;
		private Support.Support.IEditField m_gutterwidth;
		private Support.Support.IEditField m_guttercrossslope;
		private Support.Support.IEditField m_roadcrossslope;
		private Support.Support.IEditField m_gratewidth;
		private Support.Support.IEditField m_gratelength;
		private Support.Support.IEditField m_localdepression;
		private Support.Support.IEditField m_localdepressionwidth;
		private Support.Support.IEditField m_gratetype;
		private Support.Support.IEditField m_clogging;
		private Support.Support.IEditField m_depth;
		private Support.Support.IEditField m_gutterdepression;
		private Support.Support.IEditField m_totaldepression;
		private Support.Support.IEditField m_opengratearea;
		private Support.Support.IEditField m_activegrateweirlength;

		#endregion

		#region Constructor(s)

		// constructor
		public GrateInletInSagWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			:
		base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// The base copy runs first, then each of the sixteen values this class declares is copied,
		/// inputs and stored results alike, as the raw objects GetValue returns. The destination's
		/// stored results therefore match the source's.
		/// </summary>
		public override void Copy(int destinationID,int sourceID)
		{
			base.Copy(destinationID,sourceID);
			this.ActiveGrateWeirLengthField.SetValue(destinationID, this.ActiveGrateWeirLengthField.GetValue(sourceID));
			this.CloggingField.SetValue(destinationID, this.CloggingField.GetValue(sourceID));
			this.DepthField.SetValue(destinationID, this.DepthField.GetValue(sourceID));
			this.DischargeField.SetValue(destinationID, this.DischargeField.GetValue(sourceID));
			this.GrateLengthField.SetValue(destinationID, this.GrateLengthField.GetValue(sourceID));
			this.GrateTypeField.SetValue(destinationID, this.GrateTypeField.GetValue(sourceID));
			this.GrateWidthField.SetValue(destinationID, this.GrateWidthField.GetValue(sourceID));
			this.GutterCrossSlopeField.SetValue(destinationID, this.GutterCrossSlopeField.GetValue(sourceID));
			this.GutterDepressionField.SetValue(destinationID, this.GutterDepressionField.GetValue(sourceID));
			this.GutterWidthField.SetValue(destinationID, this.GutterWidthField.GetValue(sourceID));
			this.LocalDepressionField.SetValue(destinationID, this.LocalDepressionField.GetValue(sourceID));
			this.LocalDepressionWidthField.SetValue(destinationID, this.LocalDepressionWidthField.GetValue(sourceID));
			this.OpenGrateAreaField.SetValue(destinationID, this.OpenGrateAreaField.GetValue(sourceID));
			this.RoadCrossSlopeField.SetValue(destinationID, this.RoadCrossSlopeField.GetValue(sourceID));
			this.SpreadField.SetValue(destinationID, this.SpreadField.GetValue(sourceID));
			this.TotalDepressionField.SetValue(destinationID, this.TotalDepressionField.GetValue(sourceID));
		}

		/// <summary>
		/// Creates the element for id aid. Passing this manager is what makes the element's casts
		/// of Manager succeed.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new GrateInletInSagWorksheetElement(aid, this, this.SupportElementManagerDataBroker);
		}

		#endregion<Overriden Methods>

		#region Private Methods

		void AssignFields()
		{
		}

		#endregion

		#region Properties

		public Support.Support.IEditField DischargeField
		{
			get
			{
				// Every property in this region follows the same lazy pattern: look the field up
				// by its name once, cast it to IEditField (which throws if the object is not one),
				// and keep it.
				if((m_discharge == null))
				{
					m_discharge = (Support.Support.IEditField)this.SupportElementField("Discharge");
				}
				return m_discharge;
			}
		}

		public Support.Support.IEditField SpreadField
		{
			get
			{
				if((m_spread == null))
				{
					m_spread = (Support.Support.IEditField)this.SupportElementField("Spread");
				}
				return m_spread;
			}
		}

		public Support.Support.IEditField GutterWidthField
		{
			get
			{
				if((m_gutterwidth == null))
				{
					m_gutterwidth = (Support.Support.IEditField)this.SupportElementField("GutterWidth");
				}
				return m_gutterwidth;
			}
		}

		public Support.Support.IEditField GutterCrossSlopeField
		{
			get
			{
				if((m_guttercrossslope == null))
				{
					m_guttercrossslope = (Support.Support.IEditField)this.SupportElementField("GutterCrossSlope");
				}
				return m_guttercrossslope;
			}
		}

		public Support.Support.IEditField RoadCrossSlopeField
		{
			get
			{
				if((m_roadcrossslope == null))
				{
					m_roadcrossslope = (Support.Support.IEditField)this.SupportElementField("RoadCrossSlope");
				}
				return m_roadcrossslope;
			}
		}

		public Support.Support.IEditField GrateWidthField
		{
			get
			{
				if((m_gratewidth == null))
				{
					m_gratewidth = (Support.Support.IEditField)this.SupportElementField("GrateWidth");
				}
				return m_gratewidth;
			}
		}

		public Support.Support.IEditField GrateLengthField
		{
			get
			{
				if((m_gratelength == null))
				{
					m_gratelength = (Support.Support.IEditField)this.SupportElementField("GrateLength");
				}
				return m_gratelength;
			}
		}

		public Support.Support.IEditField LocalDepressionField
		{
			get
			{
				if((m_localdepression == null))
				{
					m_localdepression = (Support.Support.IEditField)this.SupportElementField("LocalDepression");
				}
				return m_localdepression;
			}
		}

		public Support.Support.IEditField LocalDepressionWidthField
		{
			get
			{
				if((m_localdepressionwidth == null))
				{
					m_localdepressionwidth = (Support.Support.IEditField)this.SupportElementField("LocalDepressionWidth");
				}
				return m_localdepressionwidth;
			}
		}

		public Support.Support.IEditField GrateTypeField
		{
			get
			{
				if((m_gratetype == null))
				{
					m_gratetype = (Support.Support.IEditField)this.SupportElementField("GrateType");
				}
				return m_gratetype;
			}
		}

		public Support.Support.IEditField CloggingField
		{
			get
			{
				if((m_clogging == null))
				{
					m_clogging = (Support.Support.IEditField)this.SupportElementField("Clogging");
				}
				return m_clogging;
			}
		}

		public Support.Support.IEditField DepthField
		{
			get
			{
				if((m_depth == null))
				{
					m_depth = (Support.Support.IEditField)this.SupportElementField("Depth");
				}
				return m_depth;
			}
		}

		public Support.Support.IEditField GutterDepressionField
		{
			get
			{
				if((m_gutterdepression == null))
				{
					m_gutterdepression = (Support.Support.IEditField)this.SupportElementField("GutterDepression");
				}
				return m_gutterdepression;
			}
		}

		public Support.Support.IEditField TotalDepressionField
		{
			get
			{
				if((m_totaldepression == null))
				{
					m_totaldepression = (Support.Support.IEditField)this.SupportElementField("TotalDepression");
				}
				return m_totaldepression;
			}
		}

		public Support.Support.IEditField OpenGrateAreaField
		{
			get
			{
				if((m_opengratearea == null))
				{
					m_opengratearea = (Support.Support.IEditField)this.SupportElementField("OpenGrateArea");
				}
				return m_opengratearea;
			}
		}

		public Support.Support.IEditField ActiveGrateWeirLengthField
		{
			get
			{
				if((m_activegrateweirlength == null))
				{
					m_activegrateweirlength = (Support.Support.IEditField)this.SupportElementField("ActiveGrateWeirLength");
				}
				return m_activegrateweirlength;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Each method here returns GetValues of one field, reading storage directly rather than
		/// any element's cached value.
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

		/// <summary>
		/// These values are whatever GrateTypeField stores, with no conversion to the GrateType
		/// enum that the element applies.
		/// </summary>
		public IDictionary GrateType()
		{
			return GrateTypeField.GetValues();
		}

		public IDictionary Clogging()
		{
			return CloggingField.GetValues();
		}

		/// <summary>
		/// For this and the result fields below, the stored values are only what an element setter
		/// or Copy last wrote, because elements compute these results rather than loading them.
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
