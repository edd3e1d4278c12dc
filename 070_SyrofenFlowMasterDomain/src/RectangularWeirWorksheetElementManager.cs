/*
 * Holds the per-element storage for rectangular weir worksheets and creates the matching elements.
 * Each quantity's edit field is looked up by name through SupportElementField on first access and
 * then cached. The element class reads and writes its values through these fields, keyed by its
 * own Id. Copy transfers each weir value from one id to another after the base copy, and the
 * parameterless methods return a field's values for all elements at once.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.FlowMaster.Domain
{
	public class RectangularWeirWorksheetElementManager : WorksheetElementManager
	{
		/// <summary>
		/// Cached field handles stay null until first requested; each property below fills its own
		/// handle once.
		/// </summary>
		private IEditField m_discharge;
		private IEditField m_headwaterElevation;
		private IEditField m_crestElevation;
		private IEditField m_tailwaterElevation;
		/// <summary>
		/// Despite its name, this backs WeirCoefficientField and holds the field named
		/// WeirCoefficient.
		/// </summary>
		private IEditField m_dischargecoefficient;
		private IEditField m_crestLength;
		private IEditField m_numberOfContractions;
		private IEditField m_headwaterHeightAboveCrest;
		private IEditField m_tailwaterHeightAboveCrest;
		private IEditField m_flowArea;
		private IEditField m_velocity;
		private IEditField m_wettedPerimeter;
		private IEditField m_topWidth;

		public RectangularWeirWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) 
		{
			AssignFields();
		}

		public override void Copy(int destinationID, int sourceID)
		{
			// After the base copy, the thirteen weir values are copied as stored, derived results
			// included, so the destination starts with the source's last solution. Each value is
			// passed on exactly as GetValue returns it, with no conversion.
			base.Copy(destinationID, sourceID);
			CrestElevationField.SetValue(destinationID, CrestElevationField.GetValue(sourceID));
			CrestLengthField.SetValue(destinationID, CrestLengthField.GetValue(sourceID));
			WeirCoefficientField.SetValue(destinationID, WeirCoefficientField.GetValue(sourceID));
			DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
			FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
			HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
			HeadwaterHeightAboveCrestField.SetValue(destinationID, HeadwaterHeightAboveCrestField.GetValue(sourceID));
			NumberOfContractionsField.SetValue(destinationID, NumberOfContractionsField.GetValue(sourceID));
			TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
			TailwaterHeightAboveCrestField.SetValue(destinationID, TailwaterHeightAboveCrestField.GetValue(sourceID));
			TopWidthField.SetValue(destinationID, TopWidthField.GetValue(sourceID));
			VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
			WettedPerimeterField.SetValue(destinationID, WettedPerimeterField.GetValue(sourceID));
		}

		protected override IModelingElement NewModelingElement(int aid) 
		{ 
			// Binding the element to this manager lets its property code cast Manager to
			// RectangularWeirWorksheetElementManager and reach these fields.
			return new RectangularWeirWorksheetElement(aid, this, SupportElementManagerDataBroker); 
		}

		void AssignFields()
		{
		}

		public IEditField DischargeField
		{
			get
			{
				// The name lookup happens once per manager. The string must match the stored field
				// name, and the cast throws if that field is not editable. A null result is looked
				// up again on the next access.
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
		
		public IEditField WeirCoefficientField
		{
			get
			{
				if (m_dischargecoefficient == null)
				{
					// The string here is WeirCoefficient, matching the element property that reads
					// this field.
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
		
		/// <summary>
		/// The element unboxes this field's value as an int, unlike the other fields, which it
		/// reads as double.
		/// </summary>
		public IEditField NumberOfContractionsField
		{
			get
			{
				if (m_numberOfContractions == null)
				{
					m_numberOfContractions = (IEditField)SupportElementField("NumberOfContractions");
				}
				return m_numberOfContractions;
			}
		}
		
		/// <summary>
		/// Derived quantities have stored fields too; the element writes its calculated results
		/// into them rather than reading them back.
		/// </summary>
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

		/// <summary>
		/// Returns whatever GetValues yields for the field, covering every element rather than one
		/// Id. These methods share names with the element's properties but belong to the manager.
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
		
		/// <summary>
		/// Follows the same pattern as the other bulk readers: one lazily resolved field, all of
		/// its values returned together.
		/// </summary>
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
