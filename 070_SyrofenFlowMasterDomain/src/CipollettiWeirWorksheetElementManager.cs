/*
 * Supplies the stored fields behind CipollettiWeirWorksheetElement and creates those elements.
 * Each of the thirteen IEditField properties finds its field by name through SupportElementField
 * on first use and caches it; the element's getters and setters reach storage through these
 * properties with their own Id. Copy duplicates one element's values into another, and the
 * parameterless methods return each field's GetValues result.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// NewModelingElement hands this manager to each element, which casts Manager back to this type
	/// for every stored read and write.
	/// </summary>
	public class CipollettiWeirWorksheetElementManager :  WorksheetElementManager
	{		
		#region	Fields

		/// <summary>
		/// Each stays null until its property first runs; the property then fills it once and
		/// reuses it.
		/// </summary>
		private IEditField m_discharge = null;
		private IEditField m_headwaterElevation = null;
		private IEditField m_crestElevation = null;
		private IEditField m_tailwaterElevation = null;
		private IEditField m_weirCoefficient = null;
		private IEditField m_crestLength = null;		
		private IEditField m_headwaterHeightAboveCrest = null;
		private IEditField m_tailwaterHeightAboveCrest = null;
		private IEditField m_equalSideSlopes = null;
		private IEditField m_flowArea = null;
		private IEditField m_velocity = null;
		private IEditField m_wettedPerimeter = null;
		private IEditField m_topWidth = null;

		#endregion 
		#region  Constructors 

		/// <summary>
		/// No field lookups happen during construction; each waits until its property is first
		/// read.
		/// </summary>
		public CipollettiWeirWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}

		#endregion 
		#region  Methods 

		/// <summary>
		/// After base.Copy, copies each of the thirteen values declared here from sourceID to
		/// destinationID; the lines are independent, so their order does not matter. Derived values
		/// such as Velocity are copied too, although the element's getters compute those rather
		/// than read them.
		/// </summary>
		public override void Copy(int destinationID, int sourceID)
		{
			base.Copy(destinationID, sourceID);
			CrestElevationField.SetValue(destinationID, CrestElevationField.GetValue(sourceID));
			CrestLengthField.SetValue(destinationID, CrestLengthField.GetValue(sourceID));
			WeirCoefficientField.SetValue(destinationID, WeirCoefficientField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			EqualSideSlopesField.SetValue(destinationID, EqualSideSlopesField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
			HeadwaterHeightAboveCrestField.SetValue(destinationID, HeadwaterHeightAboveCrestField.GetValue(sourceID));
			TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
			TailwaterHeightAboveCrestField.SetValue(destinationID, TailwaterHeightAboveCrestField.GetValue(sourceID));
			TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
			WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
		}
		/// <summary>
		/// Creates the element for aid and passes this manager, so that element's properties
		/// resolve through the fields below.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new CipollettiWeirWorksheetElement(aid, this, SupportElementManagerDataBroker);
		}

		private void AssignFields()
		{
		}
		#endregion  
	
		#region Properties
		/// <summary>
		/// Backs the element's Discharge both when it loads the value as an input and when it
		/// persists a computed one.
		/// </summary>
		public IEditField DischargeField
		{
			get
			{
				if (m_discharge == null)
				{
					// The name must match the stored field's name; the cast throws
					// InvalidCastException if the field found is not an IEditField.
					m_discharge = (IEditField) SupportElementField("Discharge");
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
					m_headwaterElevation = (IEditField) SupportElementField("HeadwaterElevation");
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
					m_crestElevation = (IEditField) SupportElementField("CrestElevation");
				}
				return m_crestElevation;
			}
		}
		/// <summary>
		/// The element only ever reads this field as an input, since tailwater elevation has no
		/// solve mode.
		/// </summary>
		public IEditField TailwaterElevationField
		{
			get
			{
				if (m_tailwaterElevation == null)
				{
					m_tailwaterElevation = (IEditField) SupportElementField("TailwaterElevation");
				}
				return m_tailwaterElevation;
			}
		}
		public IEditField WeirCoefficientField
		{
			get
			{
				if (m_weirCoefficient == null)
				{
					m_weirCoefficient = (IEditField) SupportElementField("WeirCoefficient");
				}
				return m_weirCoefficient;
			}
		}
		public IEditField CrestLengthField
		{
			get
			{
				if (m_crestLength == null)
				{
					m_crestLength = (IEditField) SupportElementField("CrestLength");
				}
				return m_crestLength;
			}
		}
		/// <summary>
		/// From here on the element only writes these fields, never reads them: its getters compute
		/// each value, or use a constant for EqualSideSlopes, and store the result here.
		/// </summary>
		public IEditField HeadwaterHeightAboveCrestField
		{
			get
			{
				if (m_headwaterHeightAboveCrest == null)
				{
					m_headwaterHeightAboveCrest = (IEditField) SupportElementField("HeadwaterHeightAboveCrest");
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
					m_tailwaterHeightAboveCrest = (IEditField) SupportElementField("TailwaterHeightAboveCrest");
				}
				return m_tailwaterHeightAboveCrest;
			}
		}
		public IEditField EqualSideSlopesField
		{
			get
			{
				if (m_equalSideSlopes == null)
				{
					m_equalSideSlopes = (IEditField) SupportElementField("EqualSideSlopes");
				}
				return m_equalSideSlopes;
			}
		}
		public IEditField FlowAreaField
		{
			get
			{
				if (m_flowArea == null)
				{
					m_flowArea = (IEditField) SupportElementField("FlowArea");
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
					m_velocity = (IEditField) SupportElementField("Velocity");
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
					m_wettedPerimeter = (IEditField) SupportElementField("WettedPerimeter");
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
					m_topWidth = (IEditField) SupportElementField("TopWidth");
				}
				return m_topWidth;
			}
		}

		/// <summary>
		/// Unlike the element's properties, which go through a single Id, these take no Id and
		/// return the field's whole GetValues result.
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
		public IDictionary TailwaterHeightAboveCrest()
		{
			return TailwaterHeightAboveCrestField.GetValues();
		}
		public IDictionary EqualSideSlopes()
		{
			return EqualSideSlopesField.GetValues();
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
		#endregion
	}
}
