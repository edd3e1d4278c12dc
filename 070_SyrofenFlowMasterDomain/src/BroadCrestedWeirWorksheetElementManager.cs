/*
 * Owns the stored field data for broad-crested weir worksheets and gives typed access to it by
 * element id. Each of the sixteen field properties looks up its named support element field on
 * first use and keeps the reference. Elements built by NewModelingElement cast their manager back
 * to this type and read and write their values through these properties using their own Id. Copy
 * duplicates one worksheet's stored values onto another after the base class has copied its own
 * share. The Field Dictionary methods expose a whole field's values at once rather than a single
 * element's value.
 */
#region Using Directives
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
#endregion

namespace Syrofen.FlowMaster.Domain
{
	public class BroadCrestedWeirWorksheetElementManager: WorksheetElementManager
	{
		#region Private Fields
		/// <summary>
		/// A null reference means the lookup has not happened yet; the matching property fills it
		/// on first access.
		/// </summary>
		private IEditField m_discharge;
		private IEditField m_headwaterElevation;
		private IEditField m_crestElevation;
		private IEditField m_tailwaterElevation;
		private IEditField m_crestSurfaceType;
		private IEditField m_crestBreadth;
		private IEditField m_crestLength;
		private IEditField m_headwaterHeightAboveCrest;
		private IEditField m_tailwaterHeightAboveCrest;
		private IEditField m_weirCoefficient;
		private IEditField m_submergenceFactor;
		private IEditField m_adjustedWeirCoefficient;
		private IEditField m_flowArea;
		private IEditField m_velocity;
		private IEditField m_wettedPerimeter;
		private IEditField m_topWidth;
		
		#endregion
		
		#region Constructors
		
		public BroadCrestedWeirWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) 
		{
			AssignFields();
		}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// The base copy runs first; then all sixteen weir fields declared here are copied from
		/// source to destination by id. Computed results such as Velocity and TopWidth are
		/// included, so the destination's stored results match the source's last solve until it is
		/// solved again.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID, sourceID);
			AdjustedWeirCoefficientField.SetValue(destinationID, AdjustedWeirCoefficientField.GetValue(sourceID));
			CrestBreadthField.SetValue(destinationID, CrestBreadthField.GetValue(sourceID));
			CrestElevationField.SetValue(destinationID, CrestElevationField.GetValue(sourceID));
			CrestLengthField.SetValue(destinationID, CrestLengthField.GetValue(sourceID));
			CrestSurfaceTypeField.SetValue(destinationID, CrestSurfaceTypeField.GetValue(sourceID));
			WeirCoefficientField.SetValue(destinationID, WeirCoefficientField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
			HeadwaterHeightAboveCrestField.SetValue(destinationID, HeadwaterHeightAboveCrestField.GetValue(sourceID));
			SubmergenceFactorField.SetValue(destinationID, SubmergenceFactorField.GetValue(sourceID));
			TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
			TailwaterHeightAboveCrestField.SetValue(destinationID, TailwaterHeightAboveCrestField.GetValue(sourceID));
			TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
			WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
		}
		#endregion //Public Methods

		#region Protected Methods
		/// <summary>
		/// Builds the element for a given id; the element keeps this manager and casts it back to
		/// reach the field properties below.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid) 
		{
			return new BroadCrestedWeirWorksheetElement(aid, this, SupportElementManagerDataBroker);
		} 
		#endregion //Protected Methods

		#region Private Methods
		private void AssignFields()
		{
		}
		#endregion //Private Methods 

		#region Fields

		/// <summary>
		/// The field reference is looked up by name once and then reused. If SupportElementField
		/// returns null, the cast keeps it null, the null test stays true, and the lookup is
		/// retried on the next read. A non-null object that is not an IEditField throws
		/// InvalidCastException. Every property below follows the same pattern.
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
		
		public IEditField TailwaterElevationField
		{
			get
			{
				if (m_tailwaterElevation == null)
				{
					m_tailwaterElevation = (IEditField)SupportElementField("TailwaterElevation");
				}
				return m_tailwaterElevation;
			}
		}
		
		/// <summary>
		/// This field holds the crest surface type value rather than a double, and the element
		/// unboxes it as CrestSurfaceType.
		/// </summary>
		public IEditField CrestSurfaceTypeField
		{
			get
			{
				if (m_crestSurfaceType == null)
				{
					m_crestSurfaceType = (IEditField)SupportElementField("CrestSurfaceType");
				}
				return m_crestSurfaceType;
			}
		}
		
		public IEditField CrestBreadthField
		{
			get
			{
				if (m_crestBreadth == null)
				{
					m_crestBreadth = (IEditField)SupportElementField("CrestBreadth");
				}
				return m_crestBreadth;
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
		
		public IEditField TailwaterHeightAboveCrestField
		{
			get
			{
				if (m_tailwaterHeightAboveCrest == null)
				{
					m_tailwaterHeightAboveCrest = (IEditField)SupportElementField("TailwaterHeightAboveCrest");
				}
				return m_tailwaterHeightAboveCrest;
			}
		}
		
		public IEditField WeirCoefficientField
		{
			get
			{
				if (m_weirCoefficient == null)
				{
					m_weirCoefficient = (IEditField)SupportElementField("WeirCoefficient");
				}
				return m_weirCoefficient;
			}
		}
		
		public IEditField SubmergenceFactorField
		{
			get
			{
				if (m_submergenceFactor == null)
				{
					m_submergenceFactor = (IEditField)SupportElementField("SubmergenceFactor");
				}
				return m_submergenceFactor;
			}
		}
		
		public IEditField AdjustedWeirCoefficientField
		{
			get
			{
				if (m_adjustedWeirCoefficient == null)
				{
					m_adjustedWeirCoefficient = (IEditField)SupportElementField("AdjustedWeirCoefficient");
				}
				return m_adjustedWeirCoefficient;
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
		#endregion //Fields

		#region Field Dictionary
		/// <summary>
		/// These methods share names with the element's properties but belong to the manager. They
		/// return the field's full value set from GetValues, which takes no id, rather than one
		/// element's value.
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
		public IDictionary TailwaterElevation()
		{
			return TailwaterElevationField.GetValues();
		}
		public IDictionary CrestSurfaceType()
		{
			return CrestSurfaceTypeField.GetValues();
		}
		public IDictionary CrestBreadth()
		{
			return CrestBreadthField.GetValues();
		}
		public IDictionary CrestLength()
		{
			return CrestLengthField.GetValues();
		}
		public IDictionary HeadwaterHeightAboveCrest()
		{
			return HeadwaterHeightAboveCrestField.GetValues();
		}
		public IDictionary TailwaterHeightAboveCrest()
		{
			return TailwaterHeightAboveCrestField.GetValues();
		}
		public IDictionary WeirCoefficient()
		{
			return WeirCoefficientField.GetValues();
		}
		public IDictionary SubmergenceFactor()
		{
			return SubmergenceFactorField.GetValues();
		}
		public IDictionary AdjustedWeirCoefficient()
		{
			return AdjustedWeirCoefficientField.GetValues();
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
		#endregion //Field Dictionary
	}
}
