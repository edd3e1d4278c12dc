/*
 * Edits a storm event group's IDF log-polynomial storm events as a list of elements, each holding
 * a return event in years, coefficients A to D and a Guid identifier. The constructor reads the
 * group's storm events collection, and Load turns each row into an element through NewElement;
 * NewElement with one argument also appends a new row. Commit writes the elements back by deleting
 * every row and re-adding one per element, then stores the collection on the group. Compute
 * evaluates each element's curve over eleven fixed durations and writes the intensities into a
 * results column matched by the element's identifier. Those columns live in the Results list,
 * which is built on first access together with its field map and duration rows.
 */
using System;
using System.Data;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.StormSewer.Library.StormEvents;

using DomainComponents = Syrofen.Domain.StormSewer.Support.Components.Rainfall;

namespace Syrofen.StormSewer.Support.StormEvents
{
	
	public class IDFLogPolynomialEquationManager : ObjectListManagerBase, IIDFLogPolynomialEquationManager
	{
		#region Fields
		
		private IDomainDataSet m_domainDataSet;
		private IMessageHandler m_messageHandler = null;
		private NumericPresentationManager m_npm = null;
		private int m_intStormEventGroupID = -1;
		/// <summary>
		/// Group-level field holding the storm events collection, looked up once through
		/// StormEventsCollectionField.
		/// </summary>
		private IEditField m_fieldStormEventsCollection = null;
		/// <summary>
		/// Row list of the group's storm events; Commit re-reads it from the group field because it
		/// replaces the collection stored on the group.
		/// </summary>
		private ICollectionFieldListManager m_cflmStormEvents = null;
		private FieldCollection m_fields = null;
		private string m_stringName;
		/// <summary>
		/// Results list built on the first read of Results; Compute sets it to null so the next
		/// read reloads it from the group.
		/// </summary>
		private IIDFCollectionFieldListManager m_idfResults = null;
		/// <summary>
		/// Maps a results column's Guid to that column, so elements find their intensity column by
		/// StormEventIdentifier.
		/// </summary>
		private IDictionary	m_fieldMapIdentifier = null;
		IUndoableActionManager m_undoManager = null;

		#endregion
		
		public IDFLogPolynomialEquationManager(string name, IDomainDataSet domainDataSet, NumericPresentationManager npm, int stormEventGroupID, IMessageHandler messageHandler, IUndoableActionManager undoManager)
		{
			m_undoManager = undoManager;
			
			m_stringName = name;
			m_messageHandler = messageHandler;
			
			m_domainDataSet = domainDataSet;
			m_npm = npm;
			m_intStormEventGroupID = stormEventGroupID;

			// Fields must exist before Load, and the storm events list must be fetched before Load
			// reads its rows.
			InitializeFields();
			
			m_cflmStormEvents = StormEventsCollectionField.GetValue(StormEventGroupID) as ICollectionFieldListManager;

			Load();
		}

		#region IObjectListManager Implementation
		
		public void Clear()
		{
		}
		
		/// <summary>
		/// Any name yields a NullField placeholder; the editable columns come from SupportedFields
		/// instead.
		/// </summary>
		public IField Field(string name)
		{
			return new NullField(name, name);
		}
		
		/// <summary>
		/// Returns 0 without adding a row; new elements come through NewElement.
		/// </summary>
		public int Insert(int index)
		{
			return 0;
		}
		
		/// <summary>
		/// Finds the first element whose return event in years is larger than the input, after
		/// converting the input from the long time formatter's display unit. With elements at 2, 5
		/// and 10 years, an input of 7 years gives (true, 2), and 20 years finds none and gives
		/// (false, -1). The result is an insertion point only when the elements are in ascending
		/// order; the list is not sorted here.
		/// </summary>
		public Pair NeweturnEventInsert(double returnEvent)
		{
			NumericFormatter nfTime = StormEventLibrary.NewTimeLongFormatter();
			double dblReturnEvent = Unit.Years.ConvertFrom(returnEvent, nfTime.DisplayUnit);
			int iIndex = -1;
			for (int i = 0; i < Count; i++)
			{
				IDFLogPolynomialEquationElement idfElem = (IDFLogPolynomialEquationElement)Elements()[i];
				if (dblReturnEvent < idfElem.ReturnEvent)
				{
					iIndex = i;
					break;
				}
			}

			Pair pairTmp = new Pair((iIndex > -1), iIndex);

			return pairTmp;
		}

		#endregion

		#region object ListManagerBase Implementation

		public override FieldCollection SupportedFields()
		{
			return Fields;
		}

		/// <summary>
		/// Runs only for a group ID above zero; otherwise nothing is saved. Either way 0 is
		/// returned.
		/// </summary>
		public override int Commit()
		{	
			if (StormEventGroupID > 0)
			{
				// The cached list is dropped while the results are committed and re-read
				// afterwards, so the rows rebuilt below go into the collection the group field
				// returns after the results save.
				m_cflmStormEvents = null;

				// save our results.  passtrought. to not disrupt NodeAttributeModel and/or ControlModel
				Results.SavingResults = true;
				try
				{
					Results.Commit();
				}
				finally
				{
					Results.SavingResults = false;
				}

				m_cflmStormEvents = StormEventsCollectionField.GetValue(StormEventGroupID) as ICollectionFieldListManager;

				// The return event field is switched to years below, so the element values, which
				// are kept in years, are read as years.
				IEditField fieldReturnEvents = StormEventsCollection.Field("StormEventsCollection_ReturnEvent") as IEditField;
				IEditField fieldLabel = StormEventsCollection.Field("StormEventsCollection_Label") as IEditField;
				IEditField fieldCoeffA = StormEventsCollection.Field("IdfPolynomialLogType_CoeffA") as IEditField;
				IEditField fieldCoeffB = StormEventsCollection.Field("IdfPolynomialLogType_CoeffB") as IEditField;
				IEditField fieldCoeffC = StormEventsCollection.Field("IdfPolynomialLogType_CoeffC") as IEditField;
				IEditField fieldCoeffD = StormEventsCollection.Field("IdfPolynomialLogType_CoeffD") as IEditField;
				((IUnitizedField)fieldReturnEvents).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
				IEditField fieldType = StormEventsCollection.Field("StormEventType") as IEditField;
				IEditField  fieldIdentifier = StormEventsCollection.Field("StormEventsCollection_StormIdentifier") as IEditField;
				
				FieldCollection idfFields = Results.Columns();
				// Label values for storm event groups, passed to the label builder along with this
				// group's ID.
				IField tmpField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup);
				IHmIDToObjectDictionary dict = (IHmIDToObjectDictionary)tmpField.GetValues();
				// Every existing row is deleted first, so the collection is rebuilt from scratch
				// in element order.
				while (StormEventsCollection.Count > 0)
				{
					StormEventsCollection.Delete(0);
				}
				for (int i = 0; i < Count; i++)
				{
					IDFLogPolynomialEquationElement idfElem = (IDFLogPolynomialEquationElement)Elements()[i];
					
					int index = i;
					// After the deletion above, the row count equals i on each pass, so a row is
					// added on every pass.
					if (i >= StormEventsCollection.Count)
					{
						index = StormEventsCollection.Add();
					}
					
					fieldReturnEvents.SetValue(index, idfElem.ReturnEvent);
					// The label is built from the return event just written, formatted with the
					// AlternativeTime formatter.
					fieldLabel.SetValue(index, StormEventLibrary.NewStormEventLabel(dict, 
						StormEventGroupID, 
						fieldLabel, 
						(IUnitizedField)fieldReturnEvents, 
						NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.AlternativeTime)], 
						index,
						false,
						null));

					fieldIdentifier.SetValue(index, idfElem.StormEventIdentifier);
					// Each rebuilt row is tagged as a log-polynomial storm event.
					fieldType.SetValue(index, (int)IDFStormEventTreeNodeType.IdfLogPolynomial);

					fieldCoeffA.SetValue(index, idfElem.CoeffA);
					fieldCoeffB.SetValue(index, idfElem.CoeffB);
					fieldCoeffC.SetValue(index, idfElem.CoeffC);
					fieldCoeffD.SetValue(index, idfElem.CoeffD);
				}

				if (Count == 0)
				{
					if (StormEventsCollection.Count > 0)
					{
						while (StormEventsCollection.Count > 0)
						{
							StormEventsCollection.Delete(0);
						}
					}
				}

				// Stores the rebuilt collection on the group, then re-reads the list from the
				// group field so that later edits use what the group now holds.
				StormEventsCollectionField.SetValue(StormEventGroupID, StormEventsCollection);

				m_cflmStormEvents = StormEventsCollectionField.GetValue(StormEventGroupID) as ICollectionFieldListManager;
			}
	
			return 0;
		}
		
		#endregion
		#region IIDFLogPolynomialEquationManager  Implementation

		/// <summary>
		/// Computes the IDF log polynomial equation results.
		/// </summary>
		/// <param name="durationUnitIndex">Index of the duration unit.</param>
		/// <param name="intensityUnitIndex">Index of the intensity unit.</param>
		public void Compute(UnitConversionManager.UnitIndex durationUnitIndex, UnitConversionManager.UnitIndex intensityUnitIndex)
		{
			// Dropping the cached results and field map makes the next Results read reload the
			// stored columns, rebuild the map and ensure the eleven duration rows exist.
			m_idfResults = null;
			m_fieldMapIdentifier = null;

			//create index parrallel return period array.
			IDictionary dict = new Hashtable();

			for (int i = 0; i < Count; i++)
			{
				IDFLogPolynomialEquationElement idfElem = (IDFLogPolynomialEquationElement)Elements()[i];
				// Keyed by return event, so elements that share a return event yield one curve,
				// taken from the last of them. For example, elements at 10, 2 and 10 years give
				// the keys 10 → 2 and 2 → 1.
				dict[idfElem.ReturnEvent] = i;
			}

			//create duration array
			double[] durations = new double[] {5.0, 10.0, 15.0, 20.0, 30.0, 40.0, 50.0, 60.0, 80.0, 100.0, 120.0};

			// sort the results.
			IDictionaryEnumerator enumerator = dict.GetEnumerator();
			int[] indices = new int[dict.Count];
			double[] keys = new double[dict.Count];

			int k = 0;
			while(enumerator.MoveNext())
			{
				indices[k] = (int)enumerator.Value;
				keys[k] = (double)enumerator.Key;

				k++;
			}
			// Sorts the keys ascending and carries the element indices along. Return events 10, 2
			// and 5 at indices 0, 1 and 2 become keys 2, 5, 10 with indices 1, 2, 0, so curves are
			// written from the shortest return period up.
			Array.Sort(keys, indices);

			// add ID IDF curves.
			NumericFormatter nfTime = StormEventLibrary.NewTimeLongFormatter();
			for (int i=0; i<indices.Length; i++)
			{
				int index = indices[i];
				IDFLogPolynomialEquationElement idfElem = (IDFLogPolynomialEquationElement)Elements()[index];

				// Intensities come back one per duration, in the order of the durations array,
				// which is the same list InitializeResultsIDFCollection adds as rows.
				double[] intensities = ComputeCurve(durations, idfElem, durationUnitIndex);
				
				// The label is used only when the column has to be created; an existing column is
				// found by identifier and keeps its label.
				string returnPeriodField = nfTime.StringFromDoubleUnit(idfElem.ReturnEvent, Unit.Years);
				// Working and storage units are both set to the intensity unit before writing, so
				// the values are stored as given.
				IEditField idfIntensities = GetReturnEvent(returnPeriodField, idfElem.StormEventIdentifier) as IEditField;
				((IUnitizedField)idfIntensities).WorkingUnitIndex = intensityUnitIndex;
				((IIDFUnitizedCollectionField)idfIntensities).StorageUnitIndex = intensityUnitIndex;	// make sure new field is set correctly.
				// Row j receives the intensity for duration j.
				for (int j = 0; j < intensities.Length; j++)
				{
					idfIntensities.SetValue(j, intensities[j]);
				}
			}
		}

		/// <summary>
		/// Loads the storm events stored in the storm event group.
		/// </summary>
		public void Load()
		{
			IEditField fieldReturnEvents = StormEventsCollection.Field("StormEventsCollection_ReturnEvent") as IEditField;
			IEditField fieldCoeffA = StormEventsCollection.Field("IdfPolynomialLogType_CoeffA") as IEditField;
			IEditField fieldCoeffB = StormEventsCollection.Field("IdfPolynomialLogType_CoeffB") as IEditField;
			IEditField fieldCoeffC = StormEventsCollection.Field("IdfPolynomialLogType_CoeffC") as IEditField;
			IEditField fieldCoeffD = StormEventsCollection.Field("IdfPolynomialLogType_CoeffD") as IEditField;
			IField fieldIdentifier = StormEventsCollection.Field("StormEventsCollection_StormIdentifier");
			
			for (int i = 0; i < StormEventsCollection.Count; i++)
			{
				// Each value is cast straight to double, so every row must hold a double in each
				// of these fields.
				double returnEvent = (double)fieldReturnEvents.GetValue(i);
				double coeffA = (double)fieldCoeffA.GetValue(i);
				double coeffB = (double)fieldCoeffB.GetValue(i); 
				double coeffC = (double)fieldCoeffC.GetValue(i);
				double coeffD = (double)fieldCoeffD.GetValue(i); 
	
				// An identifier that is missing or is not a Guid string is replaced by a new Guid,
				// so every element gets one. The replacement reaches the rows only when Commit
				// runs.
				Guid identifier = Guid.Empty;
				try
				{
					identifier = new Guid((string)fieldIdentifier.GetValue(i));
				}
				catch
				{
					identifier = Guid.NewGuid();
				}
				
				// Seven values send NewElement down its loading branch, with the row position used
				// as the element index.
				this.Add(new Object[] {i, returnEvent, coeffA, coeffB, coeffC, coeffD, identifier});
			}
		}
		
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return m_stringName;
			}
		}
		
		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		/// <value>The type of the element.</value>
		override public Type ElementType
		{
			get
			{
				return typeof(IDFLogPolynomialEquationElement);
			}
		}

		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>The results.</value>
		public IIDFCollectionFieldListManager Results
		{
			get
			{
				// Built on first read: loads the group's stored result columns, maps them by Guid
				// and ensures the standard duration rows exist.
				if (m_idfResults == null)
				{
					m_idfResults = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfLogPolynomial, "IDFLogPolynomialEquationResults", DomainDataSet, NumericPresentationManager, StormEventGroupID, MessageHandler, UndoManager);
					m_idfResults.Load(StormEventGroupID);
					InitializeFieldMap();
					InitializeResultsIDFCollection();
				}

				return m_idfResults;
			}
		}

		#endregion
		#region HmBasicListManager Implementation

		/// <summary>
		/// Creates a new IDFLogPolynomialEquationElement  object.
		/// </summary>
		/// <param name="aarrayArgs"></param>
		/// <returns></returns>
		override protected Object NewElement(Object[] aarrayArgs)
		{
			// Only the one-value and default branches use this new Guid; the seven-value branch
			// takes its identifier from the arguments.
			Guid identifier = Guid.NewGuid();
			IDFLogPolynomialEquationElement element = null;
			
			// Seven values come from Load in the order index, return event, coefficients A to D,
			// identifier. The row already exists, so none is added.
			if (aarrayArgs != null && aarrayArgs.Length == 7)
			{
				element = new IDFLogPolynomialEquationElement(StormEventGroupID, (int)aarrayArgs[0], (Guid)aarrayArgs[6]);
				element.ReturnEvent = (double)aarrayArgs[1];
				element.CoeffA = (double)aarrayArgs[2];
				element.CoeffB = (double)aarrayArgs[3];
				element.CoeffC = (double)aarrayArgs[4];
				element.CoeffD = (double)aarrayArgs[5];
			}
			else if (aarrayArgs != null && aarrayArgs.Length == 1)
			{
				// A single value is a return event in the AlternativeTime formatter's display
				// unit. A row is appended and tagged before the element is created at that row.
				int index = StormEventsCollection.Add();
				IEditField typeField = StormEventsCollection.Field("StormEventType") as IEditField;
				typeField.SetValue(index, (int)IDFStormEventTreeNodeType.IdfLogPolynomial);
				IEditField identifierField = StormEventsCollection.Field("StormEventsCollection_StormIdentifier") as IEditField;
				identifierField.SetValue(index, identifier.ToString());

				element = new IDFLogPolynomialEquationElement(StormEventGroupID, index, identifier);
				
				NumericFormatter areaFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.AlternativeTime)];
							
				Double returnEvent = Double.NaN;
				int decimalDigits = areaFormatter.DecimalDigits;
				
				// DecimalDigits is set to 2 for the conversion and restored in the finally block,
				// even if the conversion throws.
				try
				{
					areaFormatter.DecimalDigits = 2;
					returnEvent = Unit.Years.ConvertFrom((double)aarrayArgs[0], areaFormatter.DisplayUnit);
				}
				finally
				{
					areaFormatter.DecimalDigits = decimalDigits;
				}

				element.ReturnEvent = returnEvent;
				
			}
			else
			{
				// Any other argument list appends a tagged row and creates an element with a new
				// identifier and no return event set.
				int index = StormEventsCollection.Add();
				IEditField typeField = StormEventsCollection.Field("StormEventType") as IEditField;
				IEditField identifierField = StormEventsCollection.Field("StormEventsCollection_StormIdentifier") as IEditField;
				typeField.SetValue(index, (int)IDFStormEventTreeNodeType.IdfLogPolynomial);
				identifierField.SetValue(index, identifier);

				element = new IDFLogPolynomialEquationElement(StormEventGroupID, index, identifier);
			}

			return element;
		}

		/// <summary>
		/// Must override to set default values.
		/// </summary>
		/// <param name="aiPosition"></param>
		override protected void SetDefaultValues(int aiPosition)
		{
		}

		#endregion

		#region Methods


		/// <summary>
		/// find or create the parrallel IDF results field for this element.
		/// </summary>
		/// <param name="rp">The return period label.</param>
		/// <param name="guid">The storm event identifier.</param>
		/// <returns></returns>
		private IField GetReturnEvent(string rp, Guid guid)
		{
			// A missing identifier gets a new results column under the given label, which is then
			// cached; a failed add throws instead of caching null.
			if (!FieldMapByIdentifier.Contains(guid))
			{
				IField field = Results.AddReturnEvent(rp, guid);
				if (field == null)
				{
					throw new NullReferenceException();
				}
				FieldMapByIdentifier[guid] = field;
			}

			return FieldMapByIdentifier[guid] as IField;
		}

		/// <summary>
		/// inits the results idf collection with the 11 standard durations.
		/// </summary>
		private void InitializeResultsIDFCollection()
		{
			double[] durations = new double[] {5.0, 10.0, 15.0, 20.0, 30.0, 40.0, 50.0, 60.0, 80.0, 100.0, 120.0};
			InitializeResultsIDFCollection(durations);
		}
		
		private void InitializeResultsIDFCollection(double[] durations)
		{
			// Fewer than eleven rows means the stored durations are incomplete: any present rows
			// are removed and the full set is added in minutes. With 5 stored rows, all 5 are
			// removed and 11 are added; with 11 or more rows nothing changes. The threshold stays
			// 11 whatever the array length.
			if (Results.Count < 11)
			{
				if (Results.Count > 0	&&  	Results.Count < 11)
				{
					while (Results.Count > 0)
					{
						Results.RemoveDuration(0);
					}
				}

				// IsLoading and AddingRange are raised while rows are added and lowered in the
				// finally block, even if an add throws.
				Results.IsLoading = true;
				Results.AddingRange = true;
				try
				{
					// fill in idf values with default storm event values.
					for (int i = 0; i < durations.Length; i++)
					{
						Results.AddDuration(durations[i], UnitConversionManager.UnitIndex.Minutes);
					}
				}
				finally
				{
					Results.AddingRange = false;
					Results.IsLoading = false;
				}
			}
		}

		
		/// <summary>
		/// Computes the curve.
		/// </summary>
		/// <param name="durations">Durations.</param>
		/// <param name="element">Element.</param>
		/// <param name="durationUnitIndex">Index of the duration unit.</param>
		/// <returns>double[]</returns>
		private double[] ComputeCurve(double[] durations, IDFLogPolynomialEquationElement element, UnitConversionManager.UnitIndex durationUnitIndex)
		{
			return StormEventGroupLibrary.ComputeIDFLogPolynomialCurve(
				durations, 
				element.CoeffA, 
				element.CoeffB, 
				element.CoeffC, 
				element.CoeffD, 
				durationUnitIndex);
		}
		
		/// <summary>
		/// Inits the fields.
		/// </summary>
		private void InitializeFields()
		{
			// Builds the five list columns: the return event label as a string, and the four
			// coefficients as unitless doubles shown with six significant digits. Each column
			// pairs a definition with the member name given as its last argument.
			IAttributeDefinition attrDef = null;
			
			attrDef =  new DisconnectedAttributeDefinition(
				"ReturnEvent", //variable name
				typeof(string),//accessor return type
				String.Empty,//numeric formatter name
				Unit.None,//unit
				ChoiceValidaterFactory.Current.None(),//choice validater
				"ReturnPeriodLabel",//name
				String.Empty, //description
				String.Empty, 	//helpDocID
				0.0);
			Fields.Add(new ObjectListAttributeModel(attrDef, this, "ReturnEvent"));
			
			attrDef =  new DisconnectedAttributeDefinition(
				"CoeffA", //variable name
				typeof(double),//accessor return type
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits),//numeric formatter name
				Unit.UnitlessUnit,//unit
				ChoiceValidaterFactory.Current.None(),//choice validater
				"IdfPolynomialLogType_CoeffA",//name
				String.Empty, //description
				String.Empty, 	//helpDocID
				0.0);
			Fields.Add(new ObjectListAttributeModel(attrDef, this, "CoeffA"));
			
			attrDef =  new DisconnectedAttributeDefinition(
				"CoeffB", //variable name
				typeof(double),//accessor return type
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits),//numeric formatter name
				Unit.UnitlessUnit,//unit
				ChoiceValidaterFactory.Current.None(),//choice validater
				"IdfPolynomialLogType_CoeffB",//name
				String.Empty, //description
				String.Empty, 	//helpDocID
				0.0);
			Fields.Add(new ObjectListAttributeModel(attrDef, this, "CoeffB"));
			
			attrDef =  new DisconnectedAttributeDefinition(
				"CoeffC", //variable name
				typeof(double),//accessor return type
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits),//numeric formatter name
				Unit.UnitlessUnit,//unit
				ChoiceValidaterFactory.Current.None(),//choice validater
				"IdfPolynomialLogType_CoeffC",//name
				String.Empty, //description
				String.Empty, 	//helpDocID
				0.0);
			Fields.Add(new ObjectListAttributeModel(attrDef, this, "CoeffC"));

			attrDef =  new DisconnectedAttributeDefinition(
				"CoeffD", //variable name
				typeof(double),//accessor return type
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SixSignificantDigits),//numeric formatter name
				Unit.UnitlessUnit,//unit
				ChoiceValidaterFactory.Current.None(),//choice validater
				"IdfPolynomialLogType_CoeffD",//name
				String.Empty, //description
				String.Empty, 	//helpDocID
				0.0);
			Fields.Add(new ObjectListAttributeModel(attrDef, this, "CoeffD"));

		}

		private void InitializeFieldMap()
		{
			// Rebuilds the map from every results column, keyed by its Guid; each column must be
			// an IIDFCollectionField.
			FieldCollection resultIDFs = Results.Columns();
			m_fieldMapIdentifier = new Hashtable(resultIDFs.Count);

			for (int i = 0; i < resultIDFs.Count; i++)
			{
				m_fieldMapIdentifier[(resultIDFs[i] as IIDFCollectionField).Guid] = resultIDFs[i];
			}
		}

		#endregion
		
		#region Properties

		private IDomainDataSet DomainDataSet  
		{
			get
			{
				return m_domainDataSet;
			}			
		}

		private ISupportElementManager StormEventGroupManager
		{
			get
			{
				return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			}
		}


		private NumericPresentationManager NumericPresentationManager  
		{
			get
			{
				return m_npm;
			}			
		}
		
		
		private int StormEventGroupID  
		{
			get
			{
				return m_intStormEventGroupID;
			}			
		}


		private IEditField StormEventsCollectionField  
		{
			get
			{
				// Looked up from the group manager on first use and cached afterwards.
				if (m_fieldStormEventsCollection == null)
				{
					m_fieldStormEventsCollection = StormEventGroupManager.SupportElementField("StormEventsCollection") as IEditField;
				}

				return m_fieldStormEventsCollection;
			}			
		}


		private ICollectionFieldListManager StormEventsCollection  
		{
			get
			{
				return m_cflmStormEvents;
			}			
		}


		private FieldCollection Fields
		{
			get
			{
				if (m_fields == null)
				{
					// A capacity of 5 matches the columns added by InitializeFields.
					m_fields = new FieldCollection(5);
				}

				return m_fields;
			}
		}

		private IMessageHandler MessageHandler  
		{
			get
			{
				return m_messageHandler;
			}			
		}
		
		private IDictionary FieldMapByIdentifier
		{
			get
			{
				// Reading Results here can itself build the map when the results are not loaded
				// yet; InitializeFieldMap then replaces the table created here.
				if (m_fieldMapIdentifier == null)
				{
					FieldCollection resultIDFs = Results.Columns();
					m_fieldMapIdentifier = new Hashtable(resultIDFs.Count);

					InitializeFieldMap();
				}

				return m_fieldMapIdentifier;
			}
		}

		private IUndoableActionManager UndoManager
		{
			get
			{
				return m_undoManager;
			}
		}

		#endregion
    }
}
