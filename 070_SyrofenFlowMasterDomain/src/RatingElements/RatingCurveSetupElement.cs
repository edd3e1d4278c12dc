/*
 * Holds the user's rating-curve setup and describes it as editable fields. RatingCurveSetupElement
 * is a plain bag of settings: the field to plot, the field it is plotted against, the field that
 * varies between curves, a minimum, maximum and increment for the last two, a family-of-curves
 * flag and a solve-for value. RatingCurveSetupElementManager is built from ID and label lists,
 * keeps them, and adds one element in its constructor so that CurrentElement has something to
 * return. SupportedFields turns the lists into choice fields whose allowed values and default come
 * from them, and it adds plain numeric fields for the ranges and the solve-for value.
 */
using System;
using System.Collections;
using System.Linq;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
//  BEGIN HAND INSERTED USINGS CODE BLOCK
//  END HAND INSERTED USINGS CODE BLOCK

namespace Syrofen.FlowMaster.Domain.RatingElements
{
    /// <summary>
    /// This class is stores the setup settings that will be input by the user
    /// </summary>
    public class RatingCurveSetupElement
    {
        #region Attributes
        #region Non-attributes

        private double m_FieldPlotID;
        public double FieldPlotID
        {
            get
            {
                return m_FieldPlotID;
            }
            set
            {
                m_FieldPlotID = value;
            }
        }
        /// <summary>
        /// Shares its list of allowed IDs with FieldVaryingID, and both fields default to the first
        /// entry of that list.
        /// </summary>
        private double m_FieldVsID;
        public double FieldVsID
        {
            get
            {
                return m_FieldVsID;
            }
            set
            {
                m_FieldVsID = value;
            }
        }

        private double m_FieldVaryingID;
        public double FieldVaryingID
        {
            get
            {
                return m_FieldVaryingID;
            }
            set
            {
                m_FieldVaryingID = value;
            }
        }

        /// <summary>
        /// No field definition in SupportedFields covers this flag, so it is set only through this
        /// property.
        /// </summary>
        private Boolean m_FamilyOfCurves;
        public Boolean FamilyOfCurves
        {
            get
            {
                return m_FamilyOfCurves;
            }
            set
            {
                m_FamilyOfCurves = value;
            }
        }

        /// <summary>
        /// The Vs range values pair with the Varying ones below. Nothing here compares them, so a
        /// minimum above its maximum or a zero increment is stored as given.
        /// </summary>
        private double m_MinimumVs;
        public double MinimumVs
        {
            get
            {
                return m_MinimumVs;
            }
            set
            {
                m_MinimumVs = value;
            }
        }


        private double m_MinimumVarying;
        public double MinimumVarying
        {
            get
            {
                return m_MinimumVarying;
            }
            set
            {
                m_MinimumVarying = value;
            }
        }


        private double m_MaximumVs;
        public double MaximumVs
        {
            get
            {
                return m_MaximumVs;
            }
            set
            {
                m_MaximumVs = value;
            }
        }

        private double m_MaximumVarying;
        public double MaximumVarying
        {
            get
            {
                return m_MaximumVarying;
            }
            set
            {
                m_MaximumVarying = value;
            }
        }

        private double m_IncrementVs;
        public double IncrementVs
        {
            get
            {
                return m_IncrementVs;
            }
            set
            {
                m_IncrementVs = value;
            }
        }

        private double m_IncrementVarying;
        public double IncrementVarying
        {
            get
            {
                return m_IncrementVarying;
            }
            set
            {
                m_IncrementVarying = value;
            }
        }
      
        /// <summary>
        /// A double, to match the WorksheetSolveFor field definition, whose default is 0.0.
        /// </summary>
        private double m_WorksheetSolveFor;
        public double WorksheetSolveFor
        {
            get
            {
                return m_WorksheetSolveFor;
            }
            set
            {
                m_WorksheetSolveFor = value;
            }
        }
	
#endregion


#endregion

#region CtorAndInit

public  RatingCurveSetupElement()
{
//  BEGIN HAND INSERTED DEFAULT CTOR CODE BLOCK
//  END HAND INSERTED DEFAULT CTOR CODE BLOCK
}

#endregion

//  BEGIN HAND INSERTED CODE BLOCK
//  END HAND INSERTED CODE BLOCK
}


/// <summary>
/// This class is used to create an object list manger for the setup element
/// </summary>
public class  RatingCurveSetupElementManager :ObjectListManagerBase 
{
	//  BEGIN HAND INSERTED MEMBER CODE BLOCK
	    private ArrayList m_VsVaryingIDs;
        /// <summary>
        /// The lists arrive through the constructor and are kept by reference, not copied. Later
        /// changes to the caller's lists show up in any field built afterwards.
        /// </summary>
        private ArrayList m_VsVaryingLabels;
        private ArrayList m_PlotIDs;
        private ArrayList m_PlotLabels;
	//  END HAND INSERTED MEMBER CODE BLOCK
	
	#region CtorAndInit
	
	public  RatingCurveSetupElementManager(ArrayList fieldIDs, ArrayList plotIDs, ArrayList fieldLabels, ArrayList plotLabels)
	{
		//Build the lists that are pulled from the solver
	    m_VsVaryingIDs = fieldIDs;
        m_VsVaryingLabels = fieldLabels;

        m_PlotIDs = plotIDs;
        m_PlotLabels = plotLabels;


	    //  BEGIN HAND INSERTED NON-DEFAULT CTOR CODE BLOCK
	    object[] arrayArgs = new object[0];

	    // Adds the single element; the empty argument array is ignored by NewElement. The four
	    // lists are already stored by this point.
	    Add(arrayArgs);
	    //  END HAND INSERTED NON-DEFAULT CTOR CODE BLOCK
	}
	
	#endregion

	#region Operations
	#region Supported Fields

	/// <summary>
	/// Builds a fresh collection on every call, so the choice fields reflect the stored lists as
	/// they are at that moment.
	/// </summary>
	public override FieldCollection SupportedFields()
	{
	    FieldCollection fieldCollection;
	    fieldCollection = new FieldCollection();
	    fieldCollection.Add(NewFieldPlotIDField());
	    fieldCollection.Add(NewFieldVsIDField());
	    fieldCollection.Add(NewFieldVaryingIDField());
	    fieldCollection.Add(NewMinimumVsField());
	    fieldCollection.Add(NewMinimumVaryingField());
	    fieldCollection.Add(NewMaximumVsField());
	    fieldCollection.Add(NewMaximumVaryingField());
	    fieldCollection.Add(NewIncrementVsField());
	    fieldCollection.Add(NewIncrementVaryingField());
	    fieldCollection.Add(NewWorksheetSolveForField());

	    return fieldCollection;
	}

	public override Type ElementType
	{
	    get { return typeof (RatingCurveSetupElement); }
	}


	public ArrayList SupportedVsVaryingIDs
	{
	    get { return m_VsVaryingIDs; }
	}

	public ArrayList SupportedVsVaryingLabels
	{
	    get { return m_VsVaryingLabels; }
	}



	public ArrayList SupportedPlotIDs
	{
	    get { return m_PlotIDs; }
	}

	public ArrayList SupportedPlotLabels
	{
	    get { return m_PlotLabels; }
	}

	/// <summary>
	/// Returns the most recently added element. After the constructor's Add there is at least one;
	/// an empty list would make the index Count - 1 equal -1 and fail.
	/// </summary>
	public RatingCurveSetupElement CurrentElement
	{
	    get { return (RatingCurveSetupElement) Elements()[Count - 1]; }
	}

	protected override object NewElement(object[] aarrayArgs)
	{
	    return new RatingCurveSetupElement();
	}

	#endregion

	#region Fields

	private IField NewFieldPlotIDField()
	{

	    object[] supportedPlotIDsArray;
	    supportedPlotIDsArray = new object[m_PlotIDs.Count];

	    for (int i = 0; i < m_PlotIDs.Count; i++)
	    {
	        supportedPlotIDsArray[i] = Convert.ToDouble(m_PlotIDs[i]);
	    }

	    ChoiceMapping supportedPlotIDsChoiceMapping;
	    // Labels and converted IDs are passed as parallel arrays, so keep m_PlotLabels and
	    // m_PlotIDs the same length and in the same order.
	    supportedPlotIDsChoiceMapping = new ChoiceMapping(m_PlotLabels.ToArray(),
	                                                      supportedPlotIDsArray);
	    IChoiceValidater supportedPlotIDsValidator;
	    supportedPlotIDsValidator = new ChoiceValidater(supportedPlotIDsArray, true,
	                                                    supportedPlotIDsChoiceMapping);

	    // The first converted ID becomes the default value; an empty plot ID list makes
	    // supportedPlotIDsArray[0] throw IndexOutOfRangeException.
	    return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FieldPlotID", typeof (double),
	                                                                            "attributeplotid",
	                                                                            Unit.UnitlessUnit,
	                                                                            supportedPlotIDsValidator, "fmFieldPlotID",
	                                                                            null, null, supportedPlotIDsArray[0]),
	                                        this, "FieldPlotID");
	}

	/// <summary>
	/// Built the same way as the plot field, but from the shared Vs/Varying ID and label lists,
	/// which have the same length and emptiness rules.
	/// </summary>
	private IField NewFieldVsIDField()
	{

	    object[] supportedVsVaryingIDsArray;
	    supportedVsVaryingIDsArray = new object[m_VsVaryingIDs.Count];
	    for (int i = 0; i < m_VsVaryingIDs.Count; i++)
	    {
	        supportedVsVaryingIDsArray[i] = Convert.ToDouble(m_VsVaryingIDs[i]);
	    }

	    ChoiceMapping supportedVsVaryingIDsChoiceMapping;
	    supportedVsVaryingIDsChoiceMapping = new ChoiceMapping(m_VsVaryingLabels.ToArray(),
	                                                           supportedVsVaryingIDsArray);
	    IChoiceValidater supportedVsVaryingIDsValidator;
	    supportedVsVaryingIDsValidator = new ChoiceValidater(supportedVsVaryingIDsArray, true,
	                                                         supportedVsVaryingIDsChoiceMapping);

	    return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FieldVsID", typeof (double),
	                                                                            "attributevsid", Unit.UnitlessUnit,
	                                                                            supportedVsVaryingIDsValidator,
	                                                                            "fmFieldVsID", null, null,
	                                                                            supportedVsVaryingIDsArray[0]), this, "FieldVsID");
	}

	/// <summary>
	/// Rebuilds the same choices as NewFieldVsIDField from the same lists, so FieldVsID and
	/// FieldVaryingID both start at the first ID. One of them has to be changed for the two to
	/// differ.
	/// </summary>
	private IField NewFieldVaryingIDField()
	{
	    object[] supportedVsVaryingIDsArray;
	    supportedVsVaryingIDsArray = new object[m_VsVaryingIDs.Count];
	    for (int i = 0; i < m_VsVaryingIDs.Count; i++)
	    {
	        supportedVsVaryingIDsArray[i] = Convert.ToDouble(m_VsVaryingIDs[i]);
	    }

	    ChoiceMapping supportedVsVaryingIDsChoiceMapping;
	    supportedVsVaryingIDsChoiceMapping = new ChoiceMapping(m_VsVaryingLabels.ToArray(),
	                                                           supportedVsVaryingIDsArray);
	    IChoiceValidater supportedVsVaryingIDsValidator;
	    supportedVsVaryingIDsValidator = new ChoiceValidater(supportedVsVaryingIDsArray, true,
	                                                         supportedVsVaryingIDsChoiceMapping);

	    return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("FieldVaryingID", typeof (double),
	                                                                            "attributevaryingid", Unit.UnitlessUnit,
	                                                                            supportedVsVaryingIDsValidator,
	                                                                            "fmFieldVaryingID", null, null,
	                                                                            supportedVsVaryingIDsArray[0]), this,
	                                        "FieldVaryingID");
	}


    /// <summary>
    /// A unitless double with no validator and a default of 0.0.
    /// </summary>
    private IField NewWorksheetSolveForField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("WorksheetSolveFor", typeof(double),
                                                                                "fmWorksheetSolveFor", Unit.UnitlessUnit,
                                                                                null, "fmWorksheetSolveFor", null,null,0.0),this,"WorksheetSolveFor");

    }

	/// <summary>
	/// The six range fields share one pattern: a four-significant-figure formatter, no unit, no
	/// validator and a default of 0.0. Any double is therefore accepted, and the default matches
	/// the 0.0 that a new RatingCurveSetupElement already holds.
	/// </summary>
	private IField NewMinimumVsField()
	{
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("MinimumVs", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmMinimumVs", null,null,0.0), this, "MinimumVs");
	}

    private IField NewMinimumVaryingField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("MinimumVarying", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmMinimumVarying", null,null,0.0), this, "MinimumVarying");
    }

    private IField NewMaximumVsField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("MaximumVs", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmMaximumVs", null , null, 0.0), this, "MaximumVs");
    }

    private IField NewMaximumVaryingField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("MaximumVarying", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmMaximumVarying", null, null, 0.0), this, "MaximumVarying");
    }

    private IField NewIncrementVsField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IncrementVs", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmIncrementVs", null, null, 0.0), this, "IncrementVs");
    }

    /// <summary>
    /// Last field added by SupportedFields. A new setup field needs a builder like this one, an Add
    /// call there, and a matching property on RatingCurveSetupElement.
    /// </summary>
    private IField NewIncrementVaryingField()
    {
        return new ObjectListAttributeModel(new DisconnectedAttributeDefinition("IncrementVarying", typeof(double),
                                                                        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SigFigs4),
                                                                        Unit.UnitlessUnit,
                                                                        null, "fmIncrementVarying", null, null, 0.0), this, "IncrementVarying");
    }
	
	#endregion
	#endregion
}

}


//  BEGIN HAND INSERTED NAMESPACE CODE BLOCK
//  END HAND INSERTED NAMESPACE CODE BLOCK
