using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
//  BEGIN HAND INSERTED USINGS CODE BLOCK
//  END HAND INSERTED USINGS CODE BLOCK

namespace Syrofen.FlowMaster.Domain.RatingElements
{
/// <summary>
/// This class loads or reads the creates and object for each Root Curve Item from
/// the solver to draw them in the Graphing Controls
/// </summary>
public class  RatingCurveElement



{
    #region Attributes
#region Non-attributes

	/// <summary>
	/// Axis caption for the horizontal values of the plotted curve.
	/// </summary>
	private    string  m_XLabel; 
	public  string  XLabel {
		get  {
			return m_XLabel;
		}
		set {
			m_XLabel = value;
		}
	}
	private    string  m_YLabel; 
	public  string  YLabel {
		get  {
			return m_YLabel;
		}
		set {
			m_YLabel = value;
		}
	}
	/// <summary>
	/// Caption for the parameter that varies between the curves of a family. It is only relevant
	/// when IsVarying is set.
	/// </summary>
	private    string  m_VaryingLabel; 
	public  string  VaryingLabel {
		get  {
			return m_VaryingLabel;
		}
		set {
			m_VaryingLabel = value;
		}
	}

	private    string  m_Title; 
	public  string  Title {
		get  {
			return m_Title;
		}
		set {
			m_Title = value;
		}
	}

	private    string  m_Notes; 
	public  string  Notes {
		get  {
			return m_Notes;
		}
		set {
			m_Notes = value;
		}
	}

	

	/// <summary>
	/// Holds the plotted lines of the curve. It stays null until it is assigned, because the
	/// constructor does not create it.
	/// </summary>
	private    ArrayList  m_Lines; 
	public  ArrayList  Lines {
		get  {
			return m_Lines;
		}
		set {
			m_Lines = value;
		}
	}
	/// <summary>
	/// Legend entries for the lines. It stays null until it is assigned.
	/// </summary>
	private    ArrayList  m_LegendArray; 
	public  ArrayList  LegendArray {
		get  {
			return m_LegendArray;
		}
		set {
			m_LegendArray = value;
		}
	}
	/// <summary>
	/// True when the curve is one of a family with a varying parameter, so the varying label and
	/// legend apply.
	/// </summary>
	private    bool  m_IsVarying; 
	public  bool  IsVarying {
		get  {
			return m_IsVarying;
		}
		set {
			m_IsVarying = value;
		}
	}
#endregion

#endregion

#region CtorAndInit

public  RatingCurveElement()
{
//  BEGIN HAND INSERTED DEFAULT CTOR CODE BLOCK
//  END HAND INSERTED DEFAULT CTOR CODE BLOCK
}

#endregion

//  BEGIN HAND INSERTED CODE BLOCK
//  END HAND INSERTED CODE BLOCK
}


/// <summary>
/// This class acts as a ObjectListManager for the Rating Curve Element
/// </summary>
public class  RatingCurveElementManager :ObjectListManagerBase 

{
//  BEGIN HAND INSERTED MEMBER CODE BLOCK
//  END HAND INSERTED MEMBER CODE BLOCK

#region CtorAndInit

public  RatingCurveElementManager()

{
     object[] arrayArgs = new object[0];

    // The manager starts with exactly one element, so a current curve exists as soon as the
    // manager is built.
    Add(arrayArgs); 
//  BEGIN HAND INSERTED DEFAULT CTOR CODE BLOCK
//  END HAND INSERTED DEFAULT CTOR CODE BLOCK
}

#endregion

#region Operations

/// <summary>
/// Curve elements expose no editable fields, so the collection is empty.
/// </summary>
public    override  FieldCollection  SupportedFields() 

{
  FieldCollection  fieldCollection;
  fieldCollection =  new  FieldCollection();
  return fieldCollection;
}

public   override Type ElementType {
	get  {
	return typeof(RatingCurveElement);
	}
}

protected   override  object  NewElement(object[]  aarrayArgs) 

{
  return new RatingCurveElement();
}

//  BEGIN HAND INSERTED OPERATIONS CODE BLOCK
//  END HAND INSERTED OPERATIONS CODE BLOCK

#endregion

//  BEGIN HAND INSERTED CODE BLOCK
//  END HAND INSERTED CODE BLOCK
}

}
