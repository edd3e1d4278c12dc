/*
 * Manages storage for V-notch weir worksheet elements. It looks up one edit field per hydraulic
 * value by name, creates VNotchWeirWorksheetElement instances bound to itself, and copies values
 * between element ids. Each field reference is fetched through SupportElementField on the first
 * access of its property and reused afterwards. The elements read and write their values through
 * these properties with their own Id, while the IDictionary methods return each field's GetValues
 * result.
 */
using System.Collections;
using Syrofen.Support;
using Syrofen.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
namespace Syrofen.FlowMaster.Domain
{
		public class VNotchWeirWorksheetElementManager : WorksheetElementManager
		{

				/// <summary>
				/// Cached field handles; each is null until its matching property first looks the
				/// field up.
				/// </summary>
				IEditField m_discharge;

				IEditField m_headwaterElevation;

				IEditField m_crestElevation;

				IEditField m_tailwaterElevation;

				IEditField m_vnotchweircoefficient;

				IEditField m_angle;

				IEditField m_headwaterHeightAboveCrest;

				IEditField m_tailwaterHeightAboveCrest;

				IEditField m_flowArea;

				IEditField m_velocity;

				IEditField m_wettedPerimeter;

				IEditField m_topWidth;


				public VNotchWeirWorksheetElementManager(IDomainDataSet domainDataSet, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker)
				{
						// No field handles are fetched here; each one is looked up on first use of
						// its property.
						AssignFields();
				}

				public override void Copy(int destinationID, int sourceID)
				{
						// The base copy runs first, then the twelve V-notch values are copied from
						// the source id to the destination id, one field at a time.
						base.Copy(destinationID, sourceID);
						AngleField.SetValue(destinationID, AngleField.GetValue(sourceID));
						CrestElevationField.SetValue(destinationID, CrestElevationField.GetValue(sourceID));
						VNotchWeirCoefficientField.SetValue(destinationID, VNotchWeirCoefficientField.GetValue(sourceID));
						DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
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
				/// Abstract method newModelingElement implementation.
				/// </summary>
				protected override IModelingElement NewModelingElement(int aid)
				{
						// Binding the element to this manager is what lets the element's
						// properties cast Manager to VNotchWeirWorksheetElementManager.
						return new VNotchWeirWorksheetElement(aid, this, SupportElementManagerDataBroker);
				}

				private void AssignFields()
				{
				}

				/// <summary>
				/// Lazy lookup: the first get fetches the field named Discharge and casts it to
				/// IEditField, which throws if the field is of another type. The other field
				/// properties below follow the same pattern with their own names.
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

				public IEditField VNotchWeirCoefficientField
				{
						get
						{
								if (m_vnotchweircoefficient == null)
								{
										m_vnotchweircoefficient = (IEditField)SupportElementField("VNotchWeirCoefficient");
								}
								return m_vnotchweircoefficient;
						}
				}

				public IEditField AngleField
				{
						get
						{
								if (m_angle == null)
								{
										m_angle = (IEditField)SupportElementField("Angle");
								}
								return m_angle;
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
				/// Returns the field's GetValues result, the bulk counterpart to the per-Id
				/// GetValue calls the element makes; the methods below do the same for their own
				/// fields.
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

				public IDictionary VNotchWeirCoefficient()
				{
						return VNotchWeirCoefficientField.GetValues();
				}

				public IDictionary Angle()
				{
						return AngleField.GetValues();
				}

				public IDictionary HeadwaterHeightAboveCrest()
				{
						return HeadwaterHeightAboveCrestField.GetValues();
				}

				public IDictionary TailwaterHeightAboveCrest()
				{
						return TailwaterHeightAboveCrestField.GetValues();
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
