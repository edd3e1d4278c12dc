/*
 * Defines the base types for worksheet elements and their manager, where each element keeps its
 * state as values in manager-owned fields keyed by the element's Id rather than in instance
 * fields. Element properties cast Manager to WorksheetElementManager and read or write through its
 * fields, which the manager looks up by name on first use and caches. Rating curve setup is stored
 * as a per-element table holding a row per solve-for mode. Its getter returns the row that matches
 * the current WorksheetSolveFor as a single RatingCurveSetupElement, and its setter writes the
 * first list entry back into that row or appends one. The manager also copies stored values from
 * one id to another and finds an element's index in its element list.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;


namespace Syrofen.FlowMaster.Domain
{
	#region WorksheetElement

	/// <summary>
	/// Element state lives in the manager's fields for this Id, so two instances with the same Id
	/// and manager see the same stored values.
	/// </summary>
	public abstract class WorksheetElement : SupportElementBase
	{
		/// <summary>
		/// Held only in memory and not written to any manager field.
		/// </summary>
		private ArrayList m_RatingTableFieldCollection;
		/// <summary>
		/// Caches the last value read through CalculationMessages; it is not read anywhere else.
		/// </summary>
		private string m_calculationMessages;
		/// <summary>
		/// Created per instance in the constructor and exposed to subclasses through CalcOptions.
		/// </summary>
		private RatingElements.FlowMasterCalcOptions m_CalcOptions;

		public WorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(id, manager, supportElementManagerDataBroker)
		{
			m_RatingTableFieldCollection = new ArrayList();           
			// Defaults for calculation options: the first grate flow option, a fixed kinematic
			// viscosity and gutter cross slope kept for side flow.
			m_CalcOptions = new RatingElements.FlowMasterCalcOptions();
			m_CalcOptions.GrateFlowOption = default(GrateFlowOption);
			m_CalcOptions.KinematicViscosity = 1.08037365e-05;
			m_CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow = false;
		}

		/// <summary>
		/// Reused on every read of RatingCurveSetupCollection; the getter clears it, so a list
		/// returned by an earlier read changes on the next read.
		/// </summary>
		private ArrayList m_RatingCurveSetupCollection = new ArrayList();

		public abstract SelectedFrictionMethod SelectedFrictionMethod { get; set; }

		public abstract ArrayList RatingTableSetupCollection { get; set; }

		/// <summary>
		/// This method is a place-holder so can 
		/// call worksheet calculators from Engine
		/// </summary>
		public virtual void Solve()
		{
			// Reading CalculationMessages passes the stored value through its setter, so this call
			// writes the messages back to the field; the local is never used.
			string msg = CalculationMessages;
		}

		public string CalculationMessages 
		{ 
			get
			{
				// The value read from MessagesField is cached and also assigned through the
				// setter, writing it back unchanged to the same field for this Id.
				CalculationMessages = m_calculationMessages = (string)((WorksheetElementManager)Manager).MessagesField.GetValue(Id);
				return m_calculationMessages; 
			}

			set
			{
				((WorksheetElementManager)Manager).MessagesField.SetValue(Id, value);
			} 
		}

		public int ParentFolderID
		{
			get
			{
				// Convert.ToInt32 turns a null stored value into 0.
				return Convert.ToInt32(((WorksheetElementManager)Manager).ParentFolderIDField.GetValue(Id));
			}
			 
			set
			{
				((WorksheetElementManager)Manager).ParentFolderIDField.SetValue(Id, value);
			}

		}

		public WorksheetSolveFor WorksheetSolveFor
		{
			get
			{
				// A stored -1 means no mode has been chosen yet.
				int intval = (int)((WorksheetElementManager)Manager).WorksheetSolveForField.GetValue(Id);
				if (intval == -1)
				{
					// Writes the default so later reads find it; for example a stored -1 on an
					// element whose default is Discharge becomes Discharge in storage and in the
					// result.
					WorksheetSolveFor = this.DefaultworksheetSolveFor;
					intval = (int)DefaultworksheetSolveFor;
				}
				return (WorksheetSolveFor)intval;
			}
			set
			{
				((WorksheetElementManager)Manager).WorksheetSolveForField.SetValue(Id, value);
			}
		}

		public int TypeID
		{ 
			get
			{
				return ElementTypeID;  // from ModelingElementBase
			}

		}

		public ArrayList RatingTableFieldCollection
		{ 
			get
			{
				return m_RatingTableFieldCollection;
			}
			set
			{
				m_RatingTableFieldCollection = value;
			} 

		}

		/// <summary>
		/// Scans rows in order and returns the index of the first whose WorksheetSolveFor column,
		/// stored as a double, equals the current mode's integer value; returns -1 when none match
		/// or the table is empty. Reading WorksheetSolveFor may first store the default mode.
		/// </summary>
		public int SolveForExistsInCurveTable(ICollectionFieldListManager collection)
		{			
			for (int j = 0; j < collection.Count; j++)
			{				
				if ((double)collection.Field("WorksheetSolveFor").GetValue(j) == ((int)this.WorksheetSolveFor))
				{
					return j;			
				}								
			}
			return -1;	
		}

		public ArrayList RatingCurveSetupCollection
		{
			get
			{
				m_RatingCurveSetupCollection.Clear();

				// The table is fetched from the manager on each read, so the result reflects the
				// stored rows, not earlier assignments to this property.
				ICollectionFieldListManager collection = (ICollectionFieldListManager)((WorksheetElementManager)Manager).RatingCurveSetupField.GetValue(Id);
				int solveForRowNumber = SolveForExistsInCurveTable(collection);

				if (solveForRowNumber > -1)
				{
					// At most one element is built, from the matching row; with no match the
					// returned list is empty.
					RatingCurveSetupElement ratingCurveSetupElement = new RatingCurveSetupElement();

					ratingCurveSetupElement.FamilyOfCurves = (bool)collection.Field("IsFamilyOfCurves").GetValue(solveForRowNumber);
					ratingCurveSetupElement.FieldPlotID = (double)collection.Field("PlotID").GetValue(solveForRowNumber);
					ratingCurveSetupElement.FieldVsID = (double)collection.Field("VersusID").GetValue(solveForRowNumber);
					ratingCurveSetupElement.MinimumVs = (double)collection.Field("VersusMinimum").GetValue(solveForRowNumber);
					ratingCurveSetupElement.MaximumVs = (double)collection.Field("VersusMaximum").GetValue(solveForRowNumber);
					ratingCurveSetupElement.IncrementVs = (double)collection.Field("VersusIncrement").GetValue(solveForRowNumber);
					ratingCurveSetupElement.FieldVaryingID = (double)collection.Field("VaryingID").GetValue(solveForRowNumber);
					ratingCurveSetupElement.MinimumVarying = (double)collection.Field("VaryingMinimum").GetValue(solveForRowNumber);
					ratingCurveSetupElement.MaximumVarying = (double)collection.Field("VaryingMaximum").GetValue(solveForRowNumber);
					ratingCurveSetupElement.IncrementVarying = (double)collection.Field("VaryingIncrement").GetValue(solveForRowNumber);
					ratingCurveSetupElement.WorksheetSolveFor = (double)collection.Field("WorksheetSolveFor").GetValue(solveForRowNumber);

					m_RatingCurveSetupCollection.Add(ratingCurveSetupElement);
				}

				return m_RatingCurveSetupCollection;
			}
			// Only the entry at index 0 is used and it must be a RatingCurveSetupElement; an empty
			// list throws on the index access.
			set
			{
				m_RatingCurveSetupCollection = value;

				ICollectionFieldListManager collection = (ICollectionFieldListManager)((WorksheetElementManager)Manager).RatingCurveSetupField.GetValue(Id);

				// Each column is cast to IEditField through object so its cells can be written by
				// row.
				IEditField isFamilyOfCurvesEditField = (IEditField)(object)collection.Field("IsFamilyOfCurves");
				IEditField plotIDEditField = (IEditField)(object)collection.Field("PlotID");
				IEditField vsIDEditField = (IEditField)(object)collection.Field("VersusID");
				IEditField vsMinimumEditField = (IEditField)(object)collection.Field("VersusMinimum");
				IEditField vsMaximumEditField = (IEditField)(object)collection.Field("VersusMaximum");
				IEditField vsIncrementEditField = (IEditField)(object)collection.Field("VersusIncrement");
				IEditField varyingIDEditField = (IEditField)(object)collection.Field("VaryingID");
				IEditField varyingMinimumEditField = (IEditField)(object)collection.Field("VaryingMinimum");
				IEditField varyingMaximumEditField = (IEditField)(object)collection.Field("VaryingMaximum");
				IEditField varyingIncrementEditField = (IEditField)(object)collection.Field("VaryingIncrement");
				IEditField worksheetSolveForEditField = (IEditField)(object)collection.Field("WorksheetSolveFor");

				// The lookup uses the current solve-for mode, so each mode keeps its own row and
				// other modes' rows are left as they are.
				int solveForRowNumber = SolveForExistsInCurveTable(collection);

				if (solveForRowNumber > -1)
				{					
					isFamilyOfCurvesEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FamilyOfCurves);
					plotIDEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldPlotID);
					vsIDEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldVsID);
					vsMinimumEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MinimumVs);
					vsMaximumEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MaximumVs);
					vsIncrementEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).IncrementVs);
					varyingIDEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldVaryingID);
					varyingMinimumEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MinimumVarying);
					varyingMaximumEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MaximumVarying);
					varyingIncrementEditField.SetValue(solveForRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).IncrementVarying);
					// The key column is written from the element's current mode, not from the
					// element's own WorksheetSolveFor, so the getter finds this row again.
					worksheetSolveForEditField.SetValue(solveForRowNumber, (double)this.WorksheetSolveFor);					
				}
				else
				{
					// No row exists for this mode yet, so a new one is appended and filled with
					// the same columns.
					int newRowNumber = collection.Add();					
					isFamilyOfCurvesEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FamilyOfCurves);					
					plotIDEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldPlotID);
					vsIDEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldVsID);
					vsMinimumEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MinimumVs);
					vsMaximumEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MaximumVs);
					vsIncrementEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).IncrementVs);
					varyingIDEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).FieldVaryingID);
					varyingMinimumEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MinimumVarying);
					varyingMaximumEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).MaximumVarying);
					varyingIncrementEditField.SetValue(newRowNumber, ((RatingCurveSetupElement)m_RatingCurveSetupCollection[0]).IncrementVarying);
					worksheetSolveForEditField.SetValue(newRowNumber, (double)this.WorksheetSolveFor);		
				}

				((WorksheetElementManager)Manager).RatingCurveSetupField.SetValue(Id, collection);
			}
		}

		/// <summary>
		/// Used by WorksheetSolveFor when the stored value is -1; subclasses override to pick
		/// another mode.
		/// </summary>
		protected virtual WorksheetSolveFor DefaultworksheetSolveFor
		{
			get
			{
				return WorksheetSolveFor.Discharge;
			}
		}

		/// <summary>
		/// need access to the FlowMaster Calc Option in 
		/// </summary>
		protected RatingElements.FlowMasterCalcOptions CalcOptions
		{
			// Subclasses read and change these options; the instance is created once per element.
			get
			{
				return m_CalcOptions;
			}
		}
	}

	#endregion

	#region LinkWorksheetElement

	/// <summary>
	/// This derives from Worksheet Element
	/// this class is for link elements only 
	/// </summary>
	public abstract class LinkWorksheetElement : WorksheetElement
	{
		public LinkWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(id, manager, supportElementManagerDataBroker)
		{

		}

		/// <summary>
		/// Stored in the ProfileDescription support field for this Id.
		/// </summary>
		public string ProfileDescription
		{
			get
			{
				return (string)((ISupportElementManager)Manager).SupportElementField("ProfileDescription").GetValue(Id);
			}
			set
			{
			    // The assigned value is ignored; the stored text is always derived from
			    // GVFProfileType, so that property must be set before this setter is called.
			    string profileDesc = DirectStepProfileCalculator.ProfileTypeToDescriptionString(this.GVFProfileType);
				((IEditField)((ISupportElementManager)Manager).
					SupportElementField("ProfileDescription")).SetValue(Id, profileDesc);
			}
		}

		/// <summary>
		/// Held only in memory and read by the ProfileDescription setter.
		/// </summary>
		protected GraduallyVariedFlowProfileType GVFProfileType { get; set; }
	}

	#endregion

	#region WorksheetElementManager

	/// <summary>
	/// Field accessors resolve by name on first access and cache the result in the private fields
	/// below.
	/// </summary>
	public abstract class WorksheetElementManager : SupportElementManagerBase
	{
		private IEditField m_parentfolderid;
		private IField m_id;
		private IEditField m_label;
		private IEditField m_messages;
		private IEditField m_ratingcurvesetup;
		private IEditField m_ratingtablesetup;
		private IEditField m_worksheetsolvefor;


		public WorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
			AssignFields();
		}

		/// <summary>
		/// Copies messages, parent folder, notes, rating curve and table setup and solve-for mode
		/// from the source id to the destination id; both ids must already exist in the fields.
		/// </summary>
		public virtual void Copy(int destinationID, int sourceID)
		{
			MessagesField.SetValue(destinationID, MessagesField.GetValue(sourceID));
			ParentFolderIDField.SetValue(destinationID, ParentFolderIDField.GetValue(sourceID));
			((IEditField)ModelingElementField("Notes")).SetValue(destinationID, ModelingElementField("Notes").GetValue(sourceID));
			RatingCurveSetupField.SetValue(destinationID, RatingCurveSetupField.GetValue(sourceID));
			RatingTableSetupField.SetValue(destinationID, RatingTableSetupField.GetValue(sourceID));
			RatingTableSetupField.SetValue(destinationID, RatingTableSetupField.GetValue(sourceID));
			WorksheetSolveForField.SetValue(destinationID, WorksheetSolveForField.GetValue(sourceID));
		}

		// the worksheet elements are in specific buckets in their parent folders first by 
		// type, then by label (alpha) but in the select elements collection we 
		// need to know where a specific element lives ... 
		public int ElementPosition(int aID)
		{
			// The index is a position in the order Elements() returns; each entry is cast to
			// WorksheetElement, and -1 means the id was not found.
			IList list = Elements();

			for (int i = 0; i < list.Count; i++)
			{
				if (((WorksheetElement)list[i]).Id == aID)
				{
					return i;
				}

			}

			return -1;
		}

		/// <summary>
		/// A support field, cast to IEditField so callers can write the folder id.
		/// </summary>
		public IEditField ParentFolderIDField
		{
			get
			{
				if (m_parentfolderid == null)
				{
					m_parentfolderid = (IEditField)SupportElementField("ParentFolderID");
				}
				return m_parentfolderid;
			}
		}

		/// <summary>
		/// Taken from the modeling element fields and kept as a read-only IField.
		/// </summary>
		public IField IDField
		{
			get
			{
				if (m_id == null)
				{
					m_id = ModelingElementField("ElementID");
				}
				return m_id;
			}
		}

		public IEditField LabelField
		{
			get
			{
				if (m_label == null)
				{
					// Label is also a modeling element field, unlike the support fields below.
					m_label = (IEditField)ModelingElementField("Label");
				}
				return m_label;
			}
		}

		public IEditField MessagesField
		{
			get
			{
				if (m_messages == null)
				{
					m_messages = (IEditField)SupportElementField("Messages");
				}
				return m_messages;
			}
		}

		public IEditField RatingCurveSetupField
		{
			get
			{
				if (m_ratingcurvesetup == null)
				{
					m_ratingcurvesetup = (IEditField)SupportElementField("RatingCurveSetup");
				}
				return m_ratingcurvesetup;
			}
		}

		public IEditField RatingTableSetupField
		{
			get
			{
				if (m_ratingtablesetup == null)
				{
					m_ratingtablesetup = (IEditField)SupportElementField("RatingTableSetup");
				}
				return m_ratingtablesetup;
			}
		}

		public IEditField WorksheetSolveForField
		{
			get
			{
				if (m_worksheetsolvefor == null)
				{
					m_worksheetsolvefor = (IEditField)SupportElementField("WorksheetSolveFor");
				}
				return m_worksheetsolvefor;
			}
		}

		/// <summary>
		/// Returns the GetValues result of the parent folder field, covering every stored value
		/// rather than one element's.
		/// </summary>
		public IDictionary ParentFolderID()
		{
			return ParentFolderIDField.GetValues();
		}

		/// <summary>
		/// Same as ParentFolderID, for the messages field.
		/// </summary>
		public IDictionary Messages()
		{
			return MessagesField.GetValues();
		}

		/// <summary>
		/// Same as ParentFolderID, for the solve-for field; unset entries may hold -1 here, since
		/// the default is only stored when an element's WorksheetSolveFor is read.
		/// </summary>
		public IDictionary WorksheetSolveFor()
		{
			return WorksheetSolveForField.GetValues();
		}

		private void AssignFields()
		{

		}


	}

	#endregion

}
