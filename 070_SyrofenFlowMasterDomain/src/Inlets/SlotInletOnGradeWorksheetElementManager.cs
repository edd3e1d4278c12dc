/*
 * Gives one typed handle per slot-inlet-on-grade attribute. Each handle is an edit field that the
 * base manager looks up by name the first time it is read, and it is then cached. Three parts of
 * the class use these handles. Copy runs the base copy and then moves every one of the 21 values
 * from a source ID to a destination ID. The accessor methods near the end hand back each field's
 * whole value set as a dictionary. NewModelingElement builds elements that hold a reference back
 * to this manager and its data broker.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
//  BEGIN HAND INSERTED USINGS CODE BLOCK
//  END HAND INSERTED USINGS CODE BLOCK

namespace Syrofen.FlowMaster.Domain.Inlets
{
/// <summary>
/// Keeps no per-element values of its own; every attribute is reached through an edit field that
/// the base manager resolves by name.
/// </summary>
public class  SlotInletOnGradeWorksheetElementManager :WorksheetElementManager 

{
//  BEGIN HAND INSERTED MEMBER CODE BLOCK
//  END HAND INSERTED MEMBER CODE BLOCK

#region Attributes

private    IEditField  m_discharge;
/// <summary>
/// Cache slots for the fields. Each stays null until its property is first read, so nothing is
/// looked up at construction.
/// </summary>
private    IEditField  m_slope;
private    IEditField  m_gutterwidth;
private    IEditField  m_guttercrossslope;
private    IEditField  m_roadcrossslope;
private    IEditField  m_roughnesscoefficient;
private    IEditField  m_efficiency;
private    IEditField  m_slotlength;
private    IEditField  m_localdepression;
private    IEditField  m_localdepressionwidth;
private    IEditField  m_interceptedflow;
private    IEditField  m_bypassflow;
private    IEditField  m_spread;
private    IEditField  m_depth;
private    IEditField  m_flowarea;
private    IEditField  m_gutterdepression;
private    IEditField  m_totaldepression;
private    IEditField  m_velocity;
private    IEditField  m_equivalentcrossslope;
private    IEditField  m_lengthfactor;
private    IEditField  m_totalinterceptionlength;

/// <summary>
/// Resolves the field named Discharge lazily: the first read asks SupportElementField and stores
/// the result, and later reads return the stored object. A null result is not stored, so the lookup
/// runs again on the next read.
/// </summary>
public    IEditField DischargeField
{
	get
	{
	if (m_discharge == null)
	{
		// The string is the lookup key and does not follow the property name. The cast throws
		// InvalidCastException if the field found is not an IEditField.
		m_discharge = (Syrofen.Support.Support.IEditField)SupportElementField( "Discharge");
	}
	return m_discharge;
	}
}


/// <summary>
/// Same lazy lookup as DischargeField, keyed by "Slope"; each property below repeats it with its
/// own key.
/// </summary>
public    IEditField SlopeField
{
	get
	{
	if (m_slope == null)
	{
		m_slope = (Syrofen.Support.Support.IEditField)SupportElementField( "Slope");
	}
	return m_slope;
	}
}


public    IEditField GutterWidthField
{
	get
	{
	if (m_gutterwidth == null)
	{
		m_gutterwidth = (Syrofen.Support.Support.IEditField)SupportElementField( "GutterWidth");
	}
	return m_gutterwidth;
	}
}


public    IEditField GutterCrossSlopeField
{
	get
	{
	if (m_guttercrossslope == null)
	{
		m_guttercrossslope = (Syrofen.Support.Support.IEditField)SupportElementField( "GutterCrossSlope");
	}
	return m_guttercrossslope;
	}
}


public    IEditField RoadCrossSlopeField
{
	get
	{
	if (m_roadcrossslope == null)
	{
		m_roadcrossslope = (Syrofen.Support.Support.IEditField)SupportElementField( "RoadCrossSlope");
	}
	return m_roadcrossslope;
	}
}


public    IEditField RoughnessCoefficientField
{
	get
	{
	if (m_roughnesscoefficient == null)
	{
		m_roughnesscoefficient = (Syrofen.Support.Support.IEditField)SupportElementField( "RoughnessCoefficient");
	}
	return m_roughnesscoefficient;
	}
}


public    IEditField EfficiencyField
{
	get
	{
	if (m_efficiency == null)
	{
		m_efficiency = (Syrofen.Support.Support.IEditField)SupportElementField( "Efficiency");
	}
	return m_efficiency;
	}
}


public    IEditField SlotLengthField
{
	get
	{
	if (m_slotlength == null)
	{
		m_slotlength = (Syrofen.Support.Support.IEditField)SupportElementField( "SlotLength");
	}
	return m_slotlength;
	}
}


public    IEditField LocalDepressionField
{
	get
	{
	if (m_localdepression == null)
	{
		m_localdepression = (Syrofen.Support.Support.IEditField)SupportElementField( "LocalDepression");
	}
	return m_localdepression;
	}
}


public    IEditField LocalDepressionWidthField
{
	get
	{
	if (m_localdepressionwidth == null)
	{
		m_localdepressionwidth = (Syrofen.Support.Support.IEditField)SupportElementField( "LocalDepressionWidth");
	}
	return m_localdepressionwidth;
	}
}


public    IEditField InterceptedFlowField
{
	get
	{
	if (m_interceptedflow == null)
	{
		m_interceptedflow = (Syrofen.Support.Support.IEditField)SupportElementField( "InterceptedFlow");
	}
	return m_interceptedflow;
	}
}


public    IEditField BypassFlowField
{
	get
	{
	if (m_bypassflow == null)
	{
		// The key matches the property name without its Field suffix, as in every property here;
		// renaming the property leaves the lookup unchanged.
		m_bypassflow = (Syrofen.Support.Support.IEditField)SupportElementField( "BypassFlow");
	}
	return m_bypassflow;
	}
}


public    IEditField SpreadField
{
	get
	{
	if (m_spread == null)
	{
		m_spread = (Syrofen.Support.Support.IEditField)SupportElementField( "Spread");
	}
	return m_spread;
	}
}


public    IEditField DepthField
{
	get
	{
	if (m_depth == null)
	{
		m_depth = (Syrofen.Support.Support.IEditField)SupportElementField( "Depth");
	}
	return m_depth;
	}
}


public    IEditField FlowAreaField
{
	get
	{
	if (m_flowarea == null)
	{
		m_flowarea = (Syrofen.Support.Support.IEditField)SupportElementField( "FlowArea");
	}
	return m_flowarea;
	}
}


public    IEditField GutterDepressionField
{
	get
	{
	if (m_gutterdepression == null)
	{
		m_gutterdepression = (Syrofen.Support.Support.IEditField)SupportElementField( "GutterDepression");
	}
	return m_gutterdepression;
	}
}


public    IEditField TotalDepressionField
{
	get
	{
	if (m_totaldepression == null)
	{
		m_totaldepression = (Syrofen.Support.Support.IEditField)SupportElementField( "TotalDepression");
	}
	return m_totaldepression;
	}
}


public    IEditField VelocityField
{
	get
	{
	if (m_velocity == null)
	{
		m_velocity = (Syrofen.Support.Support.IEditField)SupportElementField( "Velocity");
	}
	return m_velocity;
	}
}


public    IEditField EquivalentCrossSlopeField
{
	get
	{
	if (m_equivalentcrossslope == null)
	{
		m_equivalentcrossslope = (Syrofen.Support.Support.IEditField)SupportElementField( "EquivalentCrossSlope");
	}
	return m_equivalentcrossslope;
	}
}


public    IEditField LengthFactorField
{
	get
	{
	if (m_lengthfactor == null)
	{
		m_lengthfactor = (Syrofen.Support.Support.IEditField)SupportElementField( "LengthFactor");
	}
	return m_lengthfactor;
	}
}


/// <summary>
/// Last of the 21 cached fields. Handling a new attribute the same way takes a backing slot, a
/// property like this one, a line in Copy and an accessor method.
/// </summary>
public    IEditField TotalInterceptionLengthField
{
	get
	{
	if (m_totalinterceptionlength == null)
	{
		m_totalinterceptionlength = (Syrofen.Support.Support.IEditField)SupportElementField( "TotalInterceptionLength");
	}
	return m_totalinterceptionlength;
	}
}

#endregion


#region CtorAndInit

/// <summary>
/// Both arguments go only to the base constructor; the broker is read back later through the base
/// class's SupportElementManagerDataBroker.
/// </summary>
public  SlotInletOnGradeWorksheetElementManager( IDomainDataSet  domainDataSet,  ISupportElementManagerDataBroker  supportElementManagerDataBroker)
 : base(domainDataSet, supportElementManagerDataBroker)

{
    AssignFields();

//  BEGIN HAND INSERTED DEFAULT CTOR CODE BLOCK
//  END HAND INSERTED DEFAULT CTOR CODE BLOCK
}

private  void  AssignFields()

{
}

#endregion


#region Operations

/// <summary>
/// Copies one element's data onto another. base.Copy handles what the base manager owns, then each
/// of the 21 fields reads the source ID and writes that value under the destination ID. For
/// example, Copy(7, 3) leaves element 7 with element 3's Discharge, Slope and every other value
/// listed here. The lines are in alphabetical order, and each one reads and writes only its own
/// field, so their order does not matter.
/// </summary>
public  override  void  Copy(int  destinationID, int  sourceID)

{
	// Base data is copied first; the lines after it then set these 21 values at the destination.
	base.Copy(destinationID, sourceID);
	BypassFlowField.SetValue(destinationID, BypassFlowField.GetValue(sourceID));
	DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
	DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
	EfficiencyField.SetValue(destinationID, EfficiencyField.GetValue(sourceID));
	EquivalentCrossSlopeField.SetValue(destinationID, EquivalentCrossSlopeField.GetValue(sourceID));
	FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
	GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
	GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
	GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
	InterceptedFlowField.SetValue(destinationID, InterceptedFlowField.GetValue(sourceID));
	LengthFactorField.SetValue(destinationID, LengthFactorField.GetValue(sourceID));
	LocalDepressionField.SetValue(destinationID, LocalDepressionField.GetValue(sourceID));
	LocalDepressionWidthField.SetValue(destinationID, LocalDepressionWidthField.GetValue(sourceID));
	RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
	RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
	SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
	SlotLengthField.SetValue(destinationID, SlotLengthField.GetValue(sourceID));
	SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
	TotalDepressionField.SetValue(destinationID, TotalDepressionField.GetValue(sourceID));
	TotalInterceptionLengthField.SetValue(destinationID, TotalInterceptionLengthField.GetValue(sourceID));
	VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));

}

/// <summary>
/// Builds the element object for an ID, handing it this manager and the base class's data broker.
/// </summary>
protected  override  IModelingElement  NewModelingElement(int  aid)

{
	return new SlotInletOnGradeWorksheetElement(aid, this, SupportElementManagerDataBroker);
}


//  BEGIN HAND INSERTED OPERATIONS CODE BLOCK
//  END HAND INSERTED OPERATIONS CODE BLOCK

#endregion


#region Non-attributes

public    System.Collections.IDictionary  Discharge() 

{
  	// Returns the field's whole value set from GetValues, which takes no element ID, unlike the
  	// per-ID GetValue used in Copy. Each method below does the same for its own field.
  	return DischargeField.GetValues();
}

public    System.Collections.IDictionary  Slope() 

{
  	return SlopeField.GetValues();
}

public    System.Collections.IDictionary  GutterWidth() 

{
  	return GutterWidthField.GetValues();
}

public    System.Collections.IDictionary  GutterCrossSlope() 

{
  	return GutterCrossSlopeField.GetValues();
}

public    System.Collections.IDictionary  RoadCrossSlope() 

{
  	return RoadCrossSlopeField.GetValues();
}

public    System.Collections.IDictionary  RoughnessCoefficient() 

{
  	return RoughnessCoefficientField.GetValues();
}

public    System.Collections.IDictionary  Efficiency() 

{
  	return EfficiencyField.GetValues();
}

public    System.Collections.IDictionary  SlotLength() 

{
  	return SlotLengthField.GetValues();
}

public    System.Collections.IDictionary  LocalDepression() 

{
  	return LocalDepressionField.GetValues();
}

public    System.Collections.IDictionary  LocalDepressionWidth() 

{
  	return LocalDepressionWidthField.GetValues();
}

public    System.Collections.IDictionary  InterceptedFlow() 

{
  	// Reading this resolves InterceptedFlowField first if it has not been read yet, so the first
  	// call to any accessor may perform the name lookup.
  	return InterceptedFlowField.GetValues();
}

public    System.Collections.IDictionary  BypassFlow() 

{
  	return BypassFlowField.GetValues();
}

public    System.Collections.IDictionary  Spread() 

{
  	return SpreadField.GetValues();
}

public    System.Collections.IDictionary  Depth() 

{
  	return DepthField.GetValues();
}

public    System.Collections.IDictionary  FlowArea() 

{
  	return FlowAreaField.GetValues();
}

public    System.Collections.IDictionary  GutterDepression() 

{
  	return GutterDepressionField.GetValues();
}

public    System.Collections.IDictionary  TotalDepression() 

{
  	return TotalDepressionField.GetValues();
}

public    System.Collections.IDictionary  Velocity() 

{
  	return VelocityField.GetValues();
}

public    System.Collections.IDictionary  EquivalentCrossSlope() 

{
  	return EquivalentCrossSlopeField.GetValues();
}

public    System.Collections.IDictionary  LengthFactor() 

{
  	return LengthFactorField.GetValues();
}

public    System.Collections.IDictionary  TotalInterceptionLength() 

{
  	// As with the other accessors, the field's IDictionary is returned as GetValues gives it, with
  	// no filtering or conversion here.
  	return TotalInterceptionLengthField.GetValues();
}

#endregion

//  BEGIN HAND INSERTED CODE BLOCK
//  END HAND INSERTED CODE BLOCK
}

}
