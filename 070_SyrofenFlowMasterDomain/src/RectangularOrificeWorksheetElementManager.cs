/*
 * Gives the rectangular orifice worksheet typed handles to its stored fields, each looked up by
 * name on first use and then cached, and creates the worksheet elements that use them. Elements
 * cast their manager to this type and read or write every value through these handles with their
 * own Id, so the names used here must match the store's field names. Copy duplicates one element's
 * stored values onto another after the base copy. The methods returning IDictionary expose a
 * field's values as GetValues returns them.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	public class RectangularOrificeWorksheetElementManager : WorksheetElementManager
	{
		#region Private Members
		
		/// <summary>
		/// Each handle stays null until its property is first read. If the lookup returns null, the
		/// handle stays null and is looked up again on the next read.
		/// </summary>
		IEditField m_discharge;
		IEditField m_headwaterElevation;
		IEditField m_centroidElevation;
		IEditField m_tailwaterElevation;
		IEditField m_dischargeCoefficient;
		IEditField m_openingWidth;
		IEditField m_openingHeight;
		IEditField m_headwaterHeightAboveCentroid;
		IEditField m_tailwaterHeightAboveCentroid;
		IEditField m_flowArea;
		IEditField m_velocity;

		#endregion

		#region Constructors
		public RectangularOrificeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			:base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The base copy runs first. Then each of the eleven fields declared in this class is
		/// copied from source to destination through its property, which resolves any handle not
		/// yet cached. Values pass through exactly as GetValue returns them.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID, sourceID);

			DischargeCoefficientField.SetValue(destinationID, DischargeCoefficientField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
			CentroidElevationField.SetValue(destinationID, CentroidElevationField.GetValue(sourceID));
			HeadwaterHeightAboveCentroidField.SetValue(destinationID, HeadwaterHeightAboveCentroidField.GetValue(sourceID));
			OpeningHeightField.SetValue(destinationID, OpeningHeightField.GetValue(sourceID));
			OpeningWidthField.SetValue(destinationID, OpeningWidthField.GetValue(sourceID));
			TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
			TailwaterHeightAboveCentroidField.SetValue(destinationID, TailwaterHeightAboveCentroidField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
		}

		#endregion

		#region Protected Override Method

        /// <summary>
        /// Passing this as the manager lets the element cast Manager to
        /// RectangularOrificeWorksheetElementManager. An element built with any other manager type
        /// throws InvalidCastException on its first property access.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new RectangularOrificeWorksheetElement(aid, this, SupportElementManagerDataBroker);
        }

		#endregion

		#region Private Methods

		private void AssignFields()
		{

		}

		#endregion // End Private Methods

		#region Field Properties

		public IEditField DischargeField
		{
			get
			{
				// Looks up the field by the literal name "Discharge"; a result that is not an
				// IEditField makes the cast throw. The other field properties follow this pattern
				// with their own names.
				if (m_discharge == null){ m_discharge = (IEditField)SupportElementField("Discharge"); }
				return m_discharge;
			}
		}

		public IEditField HeadwaterElevationField
		{
			get
			{
				if (m_headwaterElevation == null){ m_headwaterElevation = (IEditField)SupportElementField("HeadwaterElevation"); }
				return m_headwaterElevation;
			}
		}

		public IEditField CentroidElevationField
		{
			get
			{
				if (m_centroidElevation == null){ m_centroidElevation = (IEditField)SupportElementField("CentroidElevation"); }
				return m_centroidElevation;
			}
		}

		public IEditField TailwaterElevationField
		{
			get
			{
				if (m_tailwaterElevation == null){ m_tailwaterElevation = (IEditField)SupportElementField("TailwaterElevation"); }
				return m_tailwaterElevation;
			}
		}

		public IEditField DischargeCoefficientField
		{
			get
			{
				if (m_dischargeCoefficient == null){ m_dischargeCoefficient = (IEditField)SupportElementField("DischargeCoefficient"); }
				return m_dischargeCoefficient;
			}
		}

		public IEditField OpeningWidthField
		{
			get
			{
				if (m_openingWidth == null){ m_openingWidth = (IEditField)SupportElementField("OpeningWidth"); }
				return m_openingWidth;
			}
		}

		public IEditField OpeningHeightField
		{
			get
			{
				if (m_openingHeight == null){ m_openingHeight = (IEditField)SupportElementField("OpeningHeight"); }
				return m_openingHeight;
			}
		}

		public IEditField HeadwaterHeightAboveCentroidField
		{
			get
			{
				if (m_headwaterHeightAboveCentroid == null){ m_headwaterHeightAboveCentroid = (IEditField)SupportElementField("HeadwaterHeightAboveCentroid"); }
				return m_headwaterHeightAboveCentroid;
			}
		}

		public IEditField TailwaterHeightAboveCentroidField
		{
			get
			{
				if (m_tailwaterHeightAboveCentroid == null){ m_tailwaterHeightAboveCentroid = (IEditField)SupportElementField("TailwaterHeightAboveCentroid"); }
				return m_tailwaterHeightAboveCentroid;
			}
		}

		public IEditField FlowAreaField
		{
			get
			{
				if (m_flowArea == null){ m_flowArea = (IEditField)SupportElementField("FlowArea"); }
				return m_flowArea;
			}
		}

		public IEditField VelocityField
		{
			get
			{
				if (m_velocity == null){ m_velocity = (IEditField)SupportElementField("Velocity"); }
				return m_velocity;
			}
		}

		#endregion

		#region Public Methods

		public IDictionary Discharge()
		{
			// Returns the field's full set of values from GetValues, not one element's value.
			// These methods share names with the element's properties but work on the whole field.
			return DischargeField.GetValues();
		}

		public IDictionary HeadwaterElevation()
		{
			return HeadwaterElevationField.GetValues();
		}

		public IDictionary CentroidElevation()
		{
			return CentroidElevationField.GetValues();
		}

		public IDictionary TailwaterElevation()
		{
			return TailwaterElevationField.GetValues();
		}

		public IDictionary DischargeCoefficient()
		{
			return DischargeCoefficientField.GetValues();
		}

		public IDictionary OpeningHeight()
		{
			return OpeningHeightField.GetValues();
		}

		public IDictionary OpeningWidth()
		{
			return OpeningWidthField.GetValues();
		}

		public IDictionary HeadwaterHeightAboveCentroid()
		{
			return HeadwaterHeightAboveCentroidField.GetValues();
		}

		public IDictionary TailwaterHeightAboveCentroid()
		{
			return TailwaterHeightAboveCentroidField.GetValues();
		}

		public IDictionary FlowArea()
		{
			return FlowAreaField.GetValues();
		}

		public IDictionary Velocity()
		{
			return VelocityField.GetValues();
		}

		#endregion

	}
}
