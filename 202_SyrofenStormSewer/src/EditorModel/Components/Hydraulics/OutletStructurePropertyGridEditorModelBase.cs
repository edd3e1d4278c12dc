/*
 * Presents one outlet structure row of a collection in a property grid, and builds its report and
 * result graphs. At construction it creates a field definition for every field name listed in
 * InitializeFieldDefinitions, covering all structure kinds, then puts the model into edit mode.
 * FilteredFieldDefinitions later picks from those definitions by the row's current structure type
 * and subtype values. Report, graph and tailwater helpers open the PondPack engine's result
 * connection on demand and show result sections only when results exist. Toolbar commands open
 * notes, table and engineering-library dialogs; the library handlers write the chosen values into
 * the row and then commit.
 */
#region Using directives

using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics
{
	/// <summary>
	/// Abstract editor model for a single outlet structure row. Rows can be edited but not added or
	/// removed through it. Subclasses supply the graph models, the result tables, the table
	/// headers, the tailwater choices and the editors for the weir tables and the vortex valve.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	[System.ComponentModel.DefaultProperty("Label")]
	abstract public class OutletStructurePropertyGridEditorModelBase : CollectionElementTableEditorModelBase,
																	   IPropertyGridEditorModel, IGraphableOutletStructureWithTable
	{
		#region Class Member Declarations

		/// <summary>
		/// Backing value for IsReporting. It starts false, and only the property setter changes it.
		/// </summary>
		private bool m_boolIsReporting = false;

		/// <summary>
		/// Set only in the constructor. Project and DomainDataSet reach the current project and its
		/// data through this model.
		/// </summary>
		readonly private Syrofen.Framework.Application.IDomainApplicationModel m_domainApplicationModel;
		/// <summary>
		/// Owner id returned by ParentId. The result queries below pass it as both the element id
		/// and the scenario id.
		/// </summary>
		readonly private int m_intParentId;
		/// <summary>
		/// Chooses the label form in GetRatingCurveLabel.
		/// </summary>
		readonly private bool m_boolIsPondMaker;

		/// <summary>
		/// Both override values are only stored here and exposed through OverrideID and
		/// OverrideElementID; no method in this class reads them.
		/// </summary>
		private       bool m_boolOverrideID = false; // flag determines whether to use the parent id or the m_intOverrideElementID as the graph id
		private       int  m_intOverrideElementID;   // ID used as the graph id in place of the parent id if the flag is true
		#endregion

		/// <summary>
		/// The order of steps matters: the parent id and domain application model are assigned
		/// before InitializeFieldDefinitions runs, because that method returns at once while
		/// DomainApplicationModel is null and otherwise reads Project and DomainDataSet through it.
		/// Position selects the row given by id. BeginEdit leaves the row in edit mode, and
		/// EditNotes relies on this by calling EndEdit and then BeginEdit.
		/// </summary>
		public OutletStructurePropertyGridEditorModelBase(int parentId, int id, ICollectionFieldListManager cflm, string name, Syrofen.Framework.Manager.NumericPresentationManager npm, Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel, bool isPondMaker)
			: base(cflm, name, npm)
		{
			// This overrides the field initializer's false, so every instance starts with true.
			// The value is exposed through UseScenarioIdForHasResults.
			m_boolUseScenarioIdForHasResults = true;
			m_boolIsPondMaker = isPondMaker;
			m_intParentId = parentId;

			this.Position = id;
			m_domainApplicationModel = domainApplicationModel;

			this.InitializeFieldDefinitions();

			BeginEdit();
		}

		#region Reporting Methods
		/// <summary>
		/// Declared false here but set to true in the constructor before any other use.
		/// </summary>
		private bool m_boolUseScenarioIdForHasResults = false;
		/// <summary>
		/// Starts from a generic report built from the filtered field definitions, then appends the
		/// result sections. These are one graph section per graph type that has a graph model, and
		/// for each of those one results table per tailwater time value read from the engine.
		/// Example: one graph type and three tailwater values give one graph section followed by
		/// three tables, with j running from 0 to 2.
		/// </summary>
		public Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int id)
		{
			IReportGenerator reportGenerator = Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator.NewReportGenerator(
				Name, Label, 0, id, ReportFieldDefinitions(), false);
            
			#region try to restore functionality for PondPack, such as rating curves
			// Flags the sections the generator created itself so that they, like the sections
			// added below, use the generator's element id.
			for(int rscIndex=0; rscIndex<reportGenerator.ReportSections.Count; rscIndex++)
			{
				reportGenerator.ReportSections[rscIndex].UseGeneratorElementId = true;
			}

			// Loads the composite outlet tailwater elevation result and sets its working unit to
			// the display unit of the elevation formatter. Only the length of the value array read
			// for ParentId is used below, as the number of tables per graph.
			IResultTimeVariantField resultField = DomainDataSet.FieldManager.ResultField(
				"CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine",
				"CompositeOutletStructureResults") as IResultTimeVariantField;
			((IUnitizedField)resultField).WorkingUnitIndex =
				Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(
					NumericPresentationManager[Syrofen.Framework.Support.StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()].DisplayUnit);
			
			// get time indices here
			double[] index = (double[])resultField.GetValuesOverTime(ParentId, ParentId);

			// GetGraphTypeList returns a single entry: -1 when there are no results and 0 when
			// there are. The result sections are therefore added only when results exist.
			IList graphTypeList = this.GetGraphTypeList();
			bool showSection = false;
			// Example: if HasResults is true for ParentId and ElementId is not -1, the entry value
			// is 0, the test passes and showSection becomes true. If the entry is the -1 "None"
			// entry, the report keeps only the field sections.
			if (graphTypeList.Count == 1 && (int) ((DictionaryEntryEx)graphTypeList[0]).Value > -1)
			{
				showSection = true;
			}

			if (showSection)
			{
				// go for the results!
				for (int i = 0; i < graphTypeList.Count; ++i)
				{
					// GraphModelFor(i) resolves to the abstract GraphModelFor(ParentId, i). When
					// it returns null, this graph type is skipped together with its tables. It is
					// called again below to build the section.
					IGraphModel graphModel = this.GraphModelFor(i);
					if (graphModel != null)
					{										
						// The section is built with an empty caption and the generic chart type,
						// and it draws the graph model for this graph type.
						IGraphReportSection graphReportSection =
							new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("GraphSection", string.Empty, reportGenerator,
							                                                              ChartType.GenericGraph,
							                                                              GraphModelFor(i), false);
						// Fixed graph width, scaled to fit the page.
						graphReportSection.GraphWidth = 500;
						graphReportSection.Scale = true;
						graphReportSection.UseGeneratorElementId = true;
						reportGenerator.ReportSections.Add(graphReportSection);

						// One table per tailwater value. When the engine returns an empty array,
						// no tables are added, but the graph section still is.
						for (int j = 0; j < index.Length; ++j)
						{
							// The arguments map to the abstract signature as follows: ParentId is
							// outletStructureID, ElementId is index, ParentId is scenarioID, and j
							// is the only extra argument.
							ITableEditorModel tableEditorModel = ResultsTableFor(ParentId, base.ElementId, ParentId, j);
							
							// Each table for the same graph gets the same section name,
							// "ResultsTable_" plus the graph index, and only the header from
							// GetTableHeader(id, j) tells them apart.
							ICollectionReportSection collectionReportSection = 
								new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("ResultsTable_" + i.ToString(), GetTableHeader(id, j),
								                                                      reportGenerator, tableEditorModel);

							
							// The group header is drawn in right-aligned 9.5 point Tahoma; the
							// custom font applies only because UseCustomFont is set.
							collectionReportSection.GroupHeaderSettings.UseCustomFont = true;
							collectionReportSection.GroupHeaderSettings.FontFamilyName = "Tahoma";
							collectionReportSection.GroupHeaderSettings.FontSize = 9.5f;
							collectionReportSection.GroupHeaderSettings.TextAlignment = ColumnDefinitionHorizontalAlignment.Right;
							
							collectionReportSection.UseGeneratorElementId = true;

							// The table has borders, column widths measured in characters, a
							// visible group header, and rows that wrap.
							collectionReportSection.UseBorders = true;
							collectionReportSection.UseColumnWidthInCharacters = true;
							collectionReportSection.UseGroupHeader = true;
							collectionReportSection.DisplayGroupHeader = true;
							collectionReportSection.WrapTable = true;
							
							reportGenerator.ReportSections.Add(collectionReportSection);
						}
					}
				}
			}
			#endregion
			// When there are no results, the generator holds only the sections built from the
			// filtered field definitions.
			return reportGenerator;
		}

		/// <summary>
		/// Always returns a new empty collection; the ids are not looked at.
		/// </summary>
		public Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}

		/// <summary>
		/// Reports list exactly the fields the property grid would show for the row's current
		/// settings.
		/// </summary>
		public IList ReportFieldDefinitions()
		{
			return FilteredFieldDefinitions();
		}

		/// <summary>
		/// Builds the visible field list from the current values of the row at the model's
		/// position. It adds the common fields, reads the structure type, and then adds the fields
		/// for that type and its subtype flags. The list order is the order the fields are shown
		/// in. Definitions built in InitializeFieldDefinitions but never named here, such as
		/// OutletStructureList_Guid, stay hidden. A structure type that no case matches gets the
		/// common fields only.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			IList filteredFieldDefinitions = new ArrayList(FieldDefinitions.Count);

			//Add
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureType"));
			// Common fields for every structure type, in display order.
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_OutletID"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("LandaVioion"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_DownstreamOutletID"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Notes"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_E1"));
			filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_E2"));

			// The binding definition holds the row's current value, so changing the structure type
			// and filtering again gives a different list.
			IBindingFieldDefinition bfd = BindingFieldDefinitionNamed("OutletStructureType");
			OutletStructureType structType = (OutletStructureType)bfd.Value;
			
			switch(structType)
			{
				// Orifice: OrificeType 0 adds the diameter; 1 adds the area and orientation, plus
				// the datum and top elevations when the orientation value is 1. Any other
				// OrificeType value adds nothing more. Example: OrificeType 1 with orientation 0
				// ends after OrificeOrientation.
				case OutletStructureType.Orifice:
				{
					//Add
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OrificeType"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OrificeType_NumberOfOpenings"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OrificeType_OrificeCoefficient"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Elevation"));
					
					// OrificeType is read as a plain int, so the case numbers must match the
					// enumerated field's stored values.
					IBindingFieldDefinition bfd2 = BindingFieldDefinitionNamed("OrificeType");
					switch((int)bfd2.Value)
					{						
						case 0:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("CircularOrificeType_OrificeDiameter"));	
							break;
						}
						case 1:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("AreaOrificeType_OrificeArea"));	
							filteredFieldDefinitions.Add(FieldDefinitionNamed("OrificeOrientation"));	
							
							IBindingFieldDefinition bfd3 = BindingFieldDefinitionNamed("OrificeOrientation");
							// Only orientation value 1 needs the two perpendicular elevations.
							if((int)bfd3.Value == 1)
							{
								//Add
								filteredFieldDefinitions.Add(FieldDefinitionNamed("PerpendicularOrificeType_DatumElevation"));
								filteredFieldDefinitions.Add(FieldDefinitionNamed("PerpendicularOrificeType_TopElevation"));		
							}
							
							break;
						}
					}
					break;
				}
				// Riser: RiserType 0 adds the stand pipe fields and RiserType 1 adds the inlet box
				// fields. Both share the weir and orifice coefficients, and any other value adds
				// neither block.
				case OutletStructureType.Riser:
				{
					//Add
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Elevation"));
					
					IBindingFieldDefinition bfd2 = BindingFieldDefinitionNamed("RiserType");
					switch((int)bfd2.Value)
					{						
						case 0:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("StandPipeType_Diameter"));	
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_WeirCoefficient"));	
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_OrificeCoefficient"));
							break;
						}
						case 1:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("InletBoxType_WeirLength"));			
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_WeirCoefficient"));	
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_OrificeCoefficient"));	
							filteredFieldDefinitions.Add(FieldDefinitionNamed("InletBoxType_OrificeArea"));
							break;
						}
					}
					
					//AddP
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_TransitionElevation"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_TransitionHeight"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_Kreverse"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_RiserUseOrificeDepthToCrest"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("RiserType_UseSubmergedWeirEquation"));

					break;
				}
				// Weir: exactly one coefficient field is shown, chosen in this order. The depth
				// coefficient table is shown when VaryCoefficientWithDepth is true; otherwise the
				// discharge coefficient for a broad crested weir; otherwise the plain weir
				// coefficient. Example: a rectangular weir with the flag false gets
				// WeirType_WeirCoefficient, then RectangularWeirType and its length.
				case OutletStructureType.Weir:
				{
					//Add
					filteredFieldDefinitions.Add(FieldDefinitionNamed("WeirType"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Elevation"));
					
					// This flag is fetched first because it takes priority over the weir subtype
					// when choosing the coefficient field.
					IBindingFieldDefinition bfd3 = BindingFieldDefinitionNamed("WeirType_VaryCoefficientWithDepth");

					//Add
					filteredFieldDefinitions.Add(bfd3);
					
					IBindingFieldDefinition bfd2 = BindingFieldDefinitionNamed("WeirType");
					
					// The flag and the subtype are unboxed straight from Value, so these fields
					// must hold a bool and a WeirTypeEnum.
					if((bool)bfd3.Value)
					{
						//Add
						filteredFieldDefinitions.Add(FieldDefinitionNamed("WeirType_WeirDepthCoefficientTable"));
					}
					else if ((WeirTypeEnum)bfd2.Value == WeirTypeEnum.BroadCrestedWeirType)
					{
						//Add
						filteredFieldDefinitions.Add(FieldDefinitionNamed("WeirType_DischargeCoefficient"));
					}
					else
					{
						//Add
						filteredFieldDefinitions.Add(FieldDefinitionNamed("WeirType_WeirCoefficient"));
					}
					
					// Subtype-only fields. Weir types with no case here, such as broad crested,
					// add nothing in this step.
					switch((WeirTypeEnum)bfd2.Value)
					{
						case WeirTypeEnum.VNotchWeirType:
						{	
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("VNotchWeirType_VNotchAngle"));
							break;
						}
						case WeirTypeEnum.IrregularWeirType:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("IrregularWeirList"));
							break;
						}
						case WeirTypeEnum.RectangularWeirType:
						{
							//Add
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RectangularWeirType"));
							filteredFieldDefinitions.Add(FieldDefinitionNamed("RectangularWeirType_WeirLength"));
							break;
						}
					}

					// The submergence table is listed only when the user-defined table flag is
					// true; the flag itself is always listed.
					IBindingFieldDefinition bfd4 = BindingFieldDefinitionNamed("WeirType_UserDefinedTable");
					
					//Add
					filteredFieldDefinitions.Add(bfd4);
					if((bool)bfd4.Value)
					{
						//Add
						filteredFieldDefinitions.Add(FieldDefinitionNamed("WeirType_WeirSubmergenceTable"));
					}
										
					
					break;
				}
				// Rating table: only the elevation and the elevation-flow curve.
				case OutletStructureType.RatingTable:
				{
					//Add
					filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Elevation"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("ElevationFlowCurve"));
					break;
				}
                // Vortex valve: only the elevation and the chosen valve.
                case OutletStructureType.VortexValve:
                {
                    //Add
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("OutletStructureList_Elevation"));
                    filteredFieldDefinitions.Add(FieldDefinitionNamed("VortexValveType_VortexValveID"));
                    break;
                }
				// Culvert: the barrel geometry follows CulvertType, with 0 for circular and 1 for
				// box. The same numbers are written by HandleSelectCulvertCoefficients when it
				// maps a library barrel shape. The transition and cross-section fields appear only
				// when their flags are set.
				case OutletStructureType.Culvert:
				{
					//Add
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType"));
					
					IBindingFieldDefinition bfd2 = BindingFieldDefinitionNamed("CulvertType");
					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_NumberOfBarrels"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_Length"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_UpstreamInvert"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_DownstreamInvert"));
					
					// Any CulvertType other than 0 or 1 shows no size fields.
					switch((int)bfd2.Value)
					{	
						case 0:
						{
							filteredFieldDefinitions.Add(FieldDefinitionNamed("CircularType_Diameter"));
							break;
						}
						case 1:
						{
							filteredFieldDefinitions.Add(FieldDefinitionNamed("BoxType_Width"));
							filteredFieldDefinitions.Add(FieldDefinitionNamed("BoxType_Height"));
							break;
						}
					}
					
					
					// The two transition headwater ratios are shown only while SpecifyTransitions
					// is true.
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_SpecifyTransitions"));
					if ((bool)BindingFieldDefinitionNamed("CulvertType_SpecifyTransitions").Value)
					{
						filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_HWDEndUnsubmerged"));	
						filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_HWDBeginSubmerged"));	
					}
					
					// The inlet, nomograph, equation and coefficient fields are always shown for
					// culverts. The K, C, M and Y fields among them offer a select command that
					// fills them from a library.
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_ComputeInletControlOnly"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_InletDescription"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("InletChart"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("NomographType"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("EquationForm"));					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_K"));		
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_M"));	
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_C"));					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_Y"));					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_ManningsN"));		
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_Ke"));					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_Kr"));					
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_SlopeCorrectionFactor"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_ConvergenceTolerance"));
					filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_SpecifyNumberBackwaterSections"));
					
					// The number of cross sections is shown only when the backwater sections flag
					// is true.
					IBindingFieldDefinition bfd3 = BindingFieldDefinitionNamed("CulvertType_SpecifyNumberBackwaterSections");
					
					if((bool)bfd3.Value)
					{
						filteredFieldDefinitions.Add(FieldDefinitionNamed("CulvertType_NumberCrossSections"));
					}
					break;
			
				}
			}

			return filteredFieldDefinitions;
		}
		#endregion

		/// <summary>
		/// Always throws InvalidOperationException, so callers must not use it on this model.
		/// </summary>
		public void UpdateElementID(int id)
		{
			throw new InvalidOperationException("Do not use this method in this use case.");
		}

		#region Protected Methods
		/// <summary>
		/// Supplied by subclasses. The overloads below pass ParentId as the id.
		/// </summary>
		abstract public IGraphModel GraphModelFor(int id, int index);
		/// <summary>
		/// The argument layout is the one used by NewReportGenerator and ResultsTableFor(int).
		/// </summary>
		abstract public ITableEditorModel ResultsTableFor(int outletStructureID, int index, int scenarioID, params object[] args);
		abstract public string GetTableHeader(int id, int j);
		
		/// <summary>
		/// Uses ParentId as the id of the result connection.
		/// </summary>
		public IList GetGraphTypeList()
		{
			return GetGraphTypeList(this.ParentId);
		}

		/// <summary>
		/// Opens the PondPack result connection for the id if it is not yet active, then returns a
		/// one-entry list. The entry is "None" with value -1 when the id or ElementId is -1 or
		/// there are no results, and the elevation-flow entry with value 0 otherwise. Because ||
		/// stops early, HasResults is not called when either id is -1.
		/// </summary>
		public IList GetGraphTypeList(int id)
		{
			IList lstGraphTypes = new ArrayList(6);

			if (!this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(id))
			{
				this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(id);
			}
			if (id == -1 || base.ElementId == -1 
				|| !this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(id))
			{
				lstGraphTypes.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["hfm.None"],
					-1, DictionaryEntryExStringType.Key));
			}
			else
			{
				lstGraphTypes.Add(new DictionaryEntryEx(Syrofen.Support.Support.TextManager.Current["OutletStructureElevFlow"],
					0, DictionaryEntryExStringType.Key));
			}
			
			return lstGraphTypes;
		}

		/// <summary>
		/// Convenience overload that uses ParentId as the id.
		/// </summary>
		public IGraphModel GraphModelFor(int index)
		{
			return GraphModelFor(ParentId, index);
		}

		/// <summary>
		/// Passes ParentId as both the structure id and the scenario id, and passes no extra
		/// arguments, so args is an empty array.
		/// </summary>
		public ITableEditorModel ResultsTableFor(int index)
		{
			return ResultsTableFor(ParentId, index, ParentId);
		}

		/// <summary>
		/// Builds a pick-only choice definition for the tailwater selection. Its choices come from
		/// the private GetTailwaters overload, because ChoicesDelegate takes a field definition and
		/// an int. That overload queries ParentId, not this method's id. With results, the selected
		/// value is 0 when tailwater values exist and -1 when there are none; without results it is
		/// always -1.
		/// </summary>
		public IBindingFieldDefinition GetTailwaterFieldDefinition(int id)
		{
			INumericalEngine engine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			// The connection is opened before HasResults so the query sees this id's results.
			if (!engine.ResultDataConnection.IsActive(id))
			{
				engine.ResultDataConnection.Open(id);
			}

			if(engine.ResultDataConnection.HasResults(id))
			{
				// The elevation unit is set before reading so the values match the displayed
				// elevation unit.
				IResultTimeVariantField resultField =  DomainDataSet.FieldManager.ResultField(
					"CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine",
					"CompositeOutletStructureResults") as IResultTimeVariantField;
				((IUnitizedField)resultField).WorkingUnitIndex =
					Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(
						NumericPresentationManager[Syrofen.Framework.Support.StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()].
							DisplayUnit);
				double[] index = (double[])resultField.GetValuesOverTime(id, id);
				
				TailwaterField tailWaterField = new TailwaterField();
				// Example: five tailwater time values give selection 0, the first choice, and an
				// empty array gives -1.
				if(index.Length != 0)
					tailWaterField.SetValue(id, 0);
				else
					tailWaterField.SetValue(id, -1);

				// The trailing -1 is passed as the default value.
				ChoiceDomainFieldDefinition defnTailwaterElev = new ChoiceDomainFieldDefinition(
					this, tailWaterField,
					tailWaterField.Name, -1);

				defnTailwaterElev.ChoiceDisplayMember = "Key";
				defnTailwaterElev.ChoiceValueMember = "Value";
				defnTailwaterElev.PickOnly = true;
			
				// get values here
				defnTailwaterElev.ChoicesDelegate = new ChoicesDelegate(GetTailwaters);
				defnTailwaterElev.SupportsNoPositionChoicesDelegate = true;
				return defnTailwaterElev;
			}

			// No results: the definition is set up the same way, but the selection is fixed at -1.
			TailwaterField tailwaterField = new TailwaterField();
			tailwaterField.SetValue(id, -1);

			ChoiceDomainFieldDefinition defnTailwaterElevation = new ChoiceDomainFieldDefinition(
				this, tailwaterField,
				tailwaterField.Name, -1);

			defnTailwaterElevation.ChoiceDisplayMember = "Key";
			defnTailwaterElevation.ChoiceValueMember = "Value";
			defnTailwaterElevation.PickOnly = true;
			
			// get values here
			defnTailwaterElevation.ChoicesDelegate = new ChoicesDelegate(GetTailwaters);
			defnTailwaterElevation.SupportsNoPositionChoicesDelegate = true;
			return defnTailwaterElevation;
		}
		/// <summary>
		/// Supplied by subclasses, and called with ParentId as both the scenario id and the id.
		/// </summary>
		abstract protected System.Collections.IList GetTailwaters(Syrofen.Framework.Adapting.IFieldDefinition fd, int scenarioId, int id);
		/// <summary>
		/// These three are the targets of the edit commands attached in InitializeFieldDefinitions
		/// to the weir depth table, the weir submergence table and the vortex valve fields.
		/// </summary>
		abstract protected void EditWeirDepth();
		abstract protected void EditWeirSubmergence();
		abstract protected void EditVortextValve();

		/// <summary>
		/// Read and written freely; nothing in this class branches on it.
		/// </summary>
		public bool IsReporting
		{
			get { return m_boolIsReporting; }
			set { m_boolIsReporting = value; }
		}

		/// <summary>
		/// The structure list cannot grow or shrink through this model; only existing rows can be
		/// edited.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Uses ParentId as the id.
		/// </summary>
		public int DefaultSelection()
		{
			return DefaultSelection(ParentId);
		}

		/// <summary>
		/// Opens the result connection if needed, then returns 0 when results exist and -1
		/// otherwise. These are the same values as the graph type entries, although this method
		/// does not check for an id of -1.
		/// </summary>
		public int DefaultSelection(int id)
		{
			if (!this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(id))
			{
				this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(id);
			}

			if (!this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(id))
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Always empty.
		/// </summary>
		public string ElementLabel
		{
			get
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Reports are keyed by the model name, the same name passed to the report generator.
		/// </summary>
		public string ReportTypeKey
		{
			get
			{
				return this.Name;
			}
		}

		#region Used by Reporting

		/// <summary>
		/// Stored only; the graph and table methods here use ParentId without checking this flag.
		/// </summary>
		public bool OverrideID
		{
			get
			{
				return m_boolOverrideID;
			}
			set
			{
				m_boolOverrideID = value;
			}
		}

		/// <summary>
		/// Has meaning only while OverrideID is true.
		/// </summary>
		public int OverrideElementID
		{
			get
			{
				return m_intOverrideElementID;
			}
			set
			{
				m_intOverrideElementID = value;
			}
		}

		/// <summary>
		/// Exposes the flag set to true by the constructor.
		/// </summary>
		public bool UseScenarioIdForHasResults
		{
			get
			{
				return m_boolUseScenarioIdForHasResults;
			}
			set
			{
				m_boolUseScenarioIdForHasResults = value;
			}
		}

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns at once while DomainApplicationModel is null and leaves FieldDefinitions
		/// untouched. Otherwise it adds one definition per named field, chosen by field kind.
		/// Enumerated fields get a choice definition from the factory, fields with units get a
		/// unitized definition using the formatter named by their field type, and the rest get
		/// plain definitions with their default value. Some entries are configured right after
		/// their Add by reading FieldDefinitions[Count - 1], which must stay right after that Add.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if(DomainApplicationModel == null) return;

			Syrofen.Support.Support.IField field = null;

			//Add
			field = CollectionFieldListManager.Field("OutletStructureType");
			// Cast with as: the factory gets null if the field is not enumerated.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
				this, field as IEnumeratedField));
			
			field = CollectionFieldListManager.Field("OutletStructureList_OutletID");			
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
			field = CollectionFieldListManager.Field("LandaVioion");						
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
				this, field as IEnumeratedField));
			
			// The downstream outlet is a pick-only choice whose items have a Key for display and a
			// Value to store. GetDownstreamOutletIDList builds them from the other rows' outlet
			// ids.
			field = CollectionFieldListManager.Field("OutletStructureList_DownstreamOutletID");			
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = 
				new ChoicesDelegate(GetDownstreamOutletIDList);
			
			// The elevation is added here but is listed by FilteredFieldDefinitions only under the
			// type-specific cases.
			field = CollectionFieldListManager.Field("OutletStructureList_Elevation");						
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
			field = CollectionFieldListManager.Field("OutletStructureList_E1");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
			field = CollectionFieldListManager.Field("OutletStructureList_E2");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
				NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
			// The Guid definition is built but FilteredFieldDefinitions never lists it, so it
			// stays out of the grid and reports.
			field = CollectionFieldListManager.Field("OutletStructureList_Guid");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
				field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
			// The notes definition gets an EditNotes command that opens the notes dialog.
			field = CollectionFieldListManager.Field("OutletStructureList_Notes");
			this.FieldDefinitions.Add(this.NewNotesFieldDefinition((Syrofen.Support.Support.IEditField)field));
			
			//Orifice_Type
				field = CollectionFieldListManager.Field("OrificeType");
				// Orifice fields: type, coefficient, openings, circular diameter, area,
				// orientation and perpendicular elevations.
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));
			
				field = CollectionFieldListManager.Field("OrificeType_OrificeCoefficient");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("OrificeType_NumberOfOpenings");		
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
				field = CollectionFieldListManager.Field("CircularOrificeType_OrificeDiameter");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("AreaOrificeType_OrificeArea");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("OrificeOrientation");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));
			
				field = CollectionFieldListManager.Field("PerpendicularOrificeType_TopElevation");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("PerpendicularOrificeType_DatumElevation");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
    
				// Riser fields. Several of them, such as the entrance loss coefficient, number of
				// openings, Manning's n, Kev, submergence, orifice crest and crossover elevation,
				// are built here but never listed by FilteredFieldDefinitions.
				field = CollectionFieldListManager.Field("RiserType");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));

				field = CollectionFieldListManager.Field("RiserType_OrificeCoefficient");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_WeirCoefficient");			
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_TransitionElevation");			
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("RiserType_TransitionHeight");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_Kreverse");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("RiserType_RiserEntranceVelocityLossCoefficient");
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_RiserUseOrificeDepthToCrest");
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

				field = CollectionFieldListManager.Field("RiserType_UseSubmergedWeirEquation");
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

				field = CollectionFieldListManager.Field("StandPipeType_Diameter");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("InletBoxType_OrificeArea");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("InletBoxType_WeirLength");	
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_NumberOfOpenings");			
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

				field = CollectionFieldListManager.Field("RiserType_ManningsN");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_Kev");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("RiserType_WeirSubmergence");					
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

				field = CollectionFieldListManager.Field("RiserType_OrificeHCrest");					
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

                field = CollectionFieldListManager.Field("RiserType_CrossoverElevation");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
                    field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
                    NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
                    
				field = CollectionFieldListManager.Field("WeirType");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));
			//Weir Type
				
				field = CollectionFieldListManager.Field("WeirType_WeirCoefficient");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("WeirType_DischargeCoefficient");	
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("WeirType_VaryCoefficientWithDepth");	
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

				// A choice among support elements from the manager for the numeric key passed
				// here, labeled in the project's identifier format. Its edit command calls the
				// subclass's EditWeirDepth.
				field = CollectionFieldListManager.Field("WeirType_WeirDepthCoefficientTable");
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
					field.Name, this,
					field, this.DomainDataSet.SupportElementManager(
					111), Project.Options.ElementIdentifierFormat));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["edit"],
					new SimpleCommand(EditWeirDepth)));

				field = CollectionFieldListManager.Field("WeirType_UserDefinedTable");					
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				
				// Same pattern as the depth table, for the submergence table, with the edit
				// command calling EditWeirSubmergence.
				field = CollectionFieldListManager.Field("WeirType_WeirSubmergenceTable");
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
					field.Name, this,
					field, this.DomainDataSet.SupportElementManager(
					112), Project.Options.ElementIdentifierFormat));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["edit"],
					new SimpleCommand(EditWeirSubmergence)));
				
				field = CollectionFieldListManager.Field("VNotchWeirType_VNotchAngle");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				// The irregular weir points are a nested collection edited through
				// WeirStationElevationCollectionTableEditorModel. Their edit command opens the
				// graphable editor in EditIrregularWeir.
				field = CollectionFieldListManager.Field("IrregularWeirList");
                this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
                    typeof(WeirStationElevationCollectionTableEditorModel),
                    this, NumericPresentationManager,
                    field, field.Name,
                    (field as Syrofen.Support.Support.IEditField).DefaultValue));
                ((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                    new Syrofen.Framework.Support.CommandItem(Syrofen.Support.Support.TextManager.Current["edit"],
                                                              new Syrofen.Framework.Support.SimpleCommand(this.EditIrregularWeir)));

				// The count field is built but not listed by FilteredFieldDefinitions.
				field = CollectionFieldListManager.Field("IrregularWeirListCount");			
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
				field = CollectionFieldListManager.Field("RectangularWeirType");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));
			
				field = CollectionFieldListManager.Field("RectangularWeirType_WeirLength");			
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("WeirType_NumberOfOpenings");			
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
				field = CollectionFieldListManager.Field("WeirType_LowestElevation");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				
				// The elevation-flow rating curve is a nested collection. Its edit command opens
				// EditRatingTable.
				field = CollectionFieldListManager.Field("ElevationFlowCurve");
                this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name,
                    typeof(ElevationFlowRatingCurveCollectionTableEditorModel),
                    this, NumericPresentationManager,
                    field, field.Name,
                    (field as Syrofen.Support.Support.IEditField).DefaultValue));
                ((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                    new CommandItem(Syrofen.Support.Support.TextManager.Current["Edit"],
                                    new SimpleCommand(this.EditRatingTable)));
                                
				field = CollectionFieldListManager.Field("ElevationFlowCurveCount");			
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));

                // The vortex valve is chosen from a support element manager, and its edit command
                // calls the subclass's EditVortextValve.
                field = CollectionFieldListManager.Field("VortexValveType_VortexValveID");
                this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this,
                                                                           field,
                                                                           DomainDataSet.SupportElementManager(
                                                                              125),
                                                                           Project.Options.ElementIdentifierFormat));
                ((IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                   new CommandItem(Syrofen.Support.Support.TextManager.Current["edit"],
                                   new SimpleCommand(this.EditVortextValve)));

				// Culvert fields follow. The inlet description and K, C, M and Y get a select
				// command for HandleSelectCulvertCoefficients, and Manning's n gets one for
				// HandleSelectManningsN.
				field = CollectionFieldListManager.Field("CulvertType_NumberOfBarrels");			
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
			
				field = CollectionFieldListManager.Field("CulvertType_Length");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("CulvertType_UpstreamInvert");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("CulvertType_DownstreamInvert");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("CircularType_Diameter");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("BoxType_Height");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("BoxType_Width");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				
				field = CollectionFieldListManager.Field("CulvertType_SpecifyTransitions");						
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				
				field = CollectionFieldListManager.Field("CulvertType_HWDEndUnsubmerged");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("CulvertType_HWDBeginSubmerged");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));

				field = CollectionFieldListManager.Field("CulvertType_ComputeInletControlOnly");					
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				
				field = CollectionFieldListManager.Field("CulvertType_InletDescription");					
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectCulvertCoefficients)));

				// InletChart and NomographType pass an extra true to the factory, unlike the other
				// choice fields.
				field = CollectionFieldListManager.Field("InletChart");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
					field.Name, this, field as IEnumeratedField, true));
				
				field = CollectionFieldListManager.Field("NomographType");						
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
					field.Name, this, field as IEnumeratedField, true));
						
				field = CollectionFieldListManager.Field("CulvertType_K");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectCulvertCoefficients)));

				field = CollectionFieldListManager.Field("CulvertType_C");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectCulvertCoefficients)));

				field = CollectionFieldListManager.Field("CulvertType_M");	
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectCulvertCoefficients)));

				field = CollectionFieldListManager.Field("CulvertType_Y");	
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectCulvertCoefficients)));

				field = CollectionFieldListManager.Field("CulvertType_ManningsN");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
					new CommandItem(Syrofen.Support.Support.TextManager.Current["select"],
					new SimpleCommand(HandleSelectManningsN)));

				field = CollectionFieldListManager.Field("CulvertType_Ke");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_Kr");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("EquationForm");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));
				
				field = CollectionFieldListManager.Field("CulvertType");					
				this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name,
					this, field as IEnumeratedField));

				field = CollectionFieldListManager.Field("CulvertType_SlopeCorrectionFactor");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue,
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
			
				field = CollectionFieldListManager.Field("CulvertType_ConvergenceTolerance");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_SpecifyNumberBackwaterSections");						
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				
				field = CollectionFieldListManager.Field("CulvertType_NumberCrossSections");						
				this.FieldDefinitions.Add(new DomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue));
				
				// Barrel length, slope, transition ratios, elevations, flows and Kb are built here
				// but never listed by FilteredFieldDefinitions.
				field = CollectionFieldListManager.Field("CulvertType_BarrelLength");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_ComputedSlope");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T1Ratio");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T2Ratio");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T1Elevation");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T2Elevation");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T1Flow");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_T2Flow");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
				
				field = CollectionFieldListManager.Field("CulvertType_Kb");					
				this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field,
					field.Name, (field as Syrofen.Support.Support.IEditField).DefaultValue, 
					NumericPresentationManager[(field as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
		}

		/// <summary>
		/// Adds no column definitions; the row is shown through field definitions only.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
		}

		/// <summary>
		/// Example: with ratingCurveCount 1 on a pond maker, the label uses the structure label
		/// alone. With a count of 3, or when not a pond maker, it also includes the tailwater
		/// elevation.
		/// </summary>
		protected string GetRatingCurveLabel(string twElevation, string structureLabel, int ratingCurveCount)
		{
			if (ratingCurveCount != 1 || IsPondMaker == false)
			{
				return Syrofen.Support.Support.TextManager.Current["TWSeriesLabelWithStructureLabel", new string[2]{twElevation, structureLabel}];
			}
			else
			{
				return Syrofen.Support.Support.TextManager.Current["TWSeriesLabelForPondMaker", new string[1]{structureLabel}];
			}
		}

		/// <summary>
		/// Builds a plain domain definition with the field's default value and adds an "EditNotes"
		/// command bound to EditNotes.
		/// </summary>
		protected Syrofen.Framework.Adapting.IFieldDefinition NewNotesFieldDefinition(Syrofen.Support.Support.IEditField notesField)
		{
			Syrofen.Framework.Adapting.IDomainFieldDefinition defn =
				new Syrofen.Framework.Adapting.DomainFieldDefinition(this, notesField, notesField.Name, notesField.DefaultValue);
			defn.ExtraEditCommands.Add(new CommandItem("EditNotes", new SimpleCommand(EditNotes)));

			return defn;
		}

		protected Syrofen.Framework.Application.IDomainApplicationModel DomainApplicationModel
		{
			get { return m_domainApplicationModel; }
		}
	    
        /// <summary>
        /// Both are looked up on each access, so they follow whichever project is current rather
        /// than the one that existed at construction.
        /// </summary>
        protected Syrofen.Framework.Application.IProject Project { get { return DomainApplicationModel.ProjectManager.CurrentProject; } }
        /// <summary>
        /// The current project is cast with as to IDomainProject before its DomainDataSet is read.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get { return (DomainApplicationModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).DomainDataSet; } }
		
		
		protected int ParentId
		{
			get { return m_intParentId; }
		}

		protected bool IsPondMaker
		{
			get { return m_boolIsPondMaker; }
		}
        
		
		/// <summary>
		/// Opens the notes dialog for OutletStructureList_Notes in the center of the owner window.
		/// On OK, EndEdit commits and BeginEdit restores the edit mode that the constructor
		/// started. The form is disposed afterwards whatever the result.
		/// </summary>
		private void EditNotes() 
		{
			Syrofen.Framework.Dialogs.NotesFieldEditorFormModel notesFormModel = 
				new Syrofen.Framework.Dialogs.NotesFieldEditorFormModel(m_domainApplicationModel, this);
			notesFormModel.NotesFieldName = "OutletStructureList_Notes";
			Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm notesForm = 
				new Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm(notesFormModel);

			notesForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(notesForm, 
				m_domainApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
			{
				this.EndEdit();
				this.BeginEdit();
			}

			notesForm.Dispose();
		}


		/// <summary>
		/// Lists the outlet ids of every other row, without duplicates, and then a final "TW"
		/// entry. The id argument is the row being edited. Example: rows "O1", "O2", "O1" while
		/// editing row 1 give O1 and then TW.
		/// </summary>
		private IList GetDownstreamOutletIDList(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			System.Collections.IDictionary datas = new System.Collections.Hashtable();
			IList possibleDownstreamOutletIDs = new ArrayList(this.Count);

			IDomainFieldDefinition structureIDField = (IDomainFieldDefinition)
				this.FieldDefinitionNamed("OutletStructureList_OutletID");

			for (int i = 0; i < this.Count; ++i)
			{
				if ( i != id ) // the list contains the id of the record being edited
				{
					// The Hashtable only tracks ids already added, keeping the first occurrence in
					// row order.
					string value = (string)structureIDField.GetValue(i);
					if (datas.Contains(value) == false)
					{
						datas.Add(value, value);
						possibleDownstreamOutletIDs.Add(new DictionaryEntryEx(value, value,
						                                                      DictionaryEntryExStringType.Key));
					}
				}
			}

			// The tailwater choice is always added last; its stored value is "TW" and its display
			// text comes from the text manager.
			possibleDownstreamOutletIDs.Add(new DictionaryEntryEx(TextManager.Current["TWOutletID"], "TW",
			                                                      DictionaryEntryExStringType.Key));
			return possibleDownstreamOutletIDs;
		}


		/// <summary>
		/// Bound by the ChoicesDelegate in GetTailwaterFieldDefinition. It ignores id and asks the
		/// subclass for tailwaters with ParentId as both the scenario id and the id.
		/// </summary>
		private IList GetTailwaters(IFieldDefinition fd, int id)
		{
			return this.GetTailwaters(fd, ParentId, ParentId);
		}

		#region launch table commands
		/// <summary>
		/// Opens the graphable collection editor on the ElevationFlowCurve definition with its help
		/// topic set. The dialog result is not checked.
		/// </summary>
		private void EditRatingTable()
		{
			Syrofen.Drawing.Control.Application.GraphableCollectionEditorFormModel formModel =
				new Syrofen.Drawing.Control.Application.GraphableCollectionEditorFormModel(
                    DomainApplicationModel, (CollectionDomainFieldDefinition)FieldDefinitionNamed("ElevationFlowCurve"));
			formModel.SetHelpId("60019");

			Syrofen.Drawing.Control.Forms.GraphableCollectionEditorForm Form =
				new Syrofen.Drawing.Control.Forms.GraphableCollectionEditorForm(formModel);
			
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(Form,
				DomainApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Same as EditRatingTable, for the IrregularWeirList definition.
		/// </summary>
		private void EditIrregularWeir()
		{
			Syrofen.Drawing.Control.Application.GraphableCollectionEditorFormModel formModel =
				new Syrofen.Drawing.Control.Application.GraphableCollectionEditorFormModel(
				DomainApplicationModel, (CollectionDomainFieldDefinition)FieldDefinitionNamed("IrregularWeirList"));
			formModel.SetHelpId("60018");
			
			Syrofen.Drawing.Control.Forms.GraphableCollectionEditorForm Form = 
				new Syrofen.Drawing.Control.Forms.GraphableCollectionEditorForm(formModel);
			
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(Form, 
				DomainApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Opens the material library with section nodes. On OK it copies the selected element's
		/// Manning's coefficient into CulvertType_ManningsN for this ElementId, commits, and raises
		/// ItemsModified with an empty list so bound views refresh. The finally block disposes the
		/// form even if any step throws.
		/// </summary>
		private void HandleSelectManningsN()
		{
			Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel formModel =
				new Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(
				DomainApplicationModel, true, "MaterialLibrary",
				new Syrofen.Framework.Windows.Forms.Adapting.
					EngineeringLibraryExplorerTreeNodeType[]{Syrofen.Framework.Windows.Forms.Adapting.
				                                         	EngineeringLibraryExplorerTreeNodeType.Section}, false);
			
			Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm libForm = 
				new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(formModel);
			try
			{
				if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(libForm,
					DomainApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
				{
					IEngineeringReference element = (IEngineeringReference)formModel.SelectedEngineeringElement;
					IUnitizedField materialLibraryReference = element.EngineeringReferenceField("MaterialLibraryManningsCoefficient") as IUnitizedField;

					IEditField field = this.CollectionFieldListManager.Field("CulvertType_ManningsN") as IEditField;
					// The value is written through the collection field list for ElementId, not
					// through the field definitions.
					field.SetValue(this.ElementId, materialLibraryReference.GetDoubleValue(element.Id));
					Commit();
					
					this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
				}
			}
			finally
			{
				libForm.Dispose();
			}
		}

		/// <summary>
		/// Fills the culvert inlet fields from the engineering library entry the user picks. The
		/// library and the field names depend on whether the product is PondPack. On OK it copies
		/// the label, chart, nomograph, equation form and seven coefficients, maps the barrel
		/// shape, commits and raises ItemsModified. The form is disposed in finally.
		/// </summary>
		private void HandleSelectCulvertCoefficients()
		{
			// PondPack keeps "CulvertInletDictionary"; any other product uses
			// "CulvertInletCoefficients".
			string libraryName = "CulvertInletDictionary";
			if(DomainApplicationModel.Description.HmiProduct != (int)Syrofen.Support.Support.HmiProductBeta.PondPack)
			{
				libraryName = "CulvertInletCoefficients";
			}

			Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel formModel =
				new Syrofen.StormSewer.Application.EngineeringLibrary.StormSewerEngineeringLibraryEditorFormModel(
				DomainApplicationModel, true, libraryName,
				new Syrofen.Framework.Windows.Forms.Adapting.
					EngineeringLibraryExplorerTreeNodeType[]{Syrofen.Framework.Windows.Forms.Adapting.
				                                         	EngineeringLibraryExplorerTreeNodeType.Section}, false);

			Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm libForm =
				new Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(formModel);
			try
			{
				if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(libForm,
				                                                               DomainApplicationModel.
				                                                               	UserInterface.OwnerWindow, false) ==
				    System.Windows.Forms.DialogResult.OK)
				{
					IEngineeringReference element = (IEngineeringReference) formModel.SelectedEngineeringElement;
					IField labelReference = element.EngineeringReferenceField("Label");
					IField inletChartReference = null;
					IField nomographTypeReference = null;
					IField equationFormReference = null;
					IField barrelShapeReference = null;
					IUnitizedField inletRefK = null;
					IUnitizedField inletRefC = null;
					IUnitizedField inletRefM = null;
					IUnitizedField inletRefY = null;
					IUnitizedField inletRefKe = null;
					IUnitizedField inletRefKr = null;
					IUnitizedField inletRefSCF = null;
					
					// The same product test picks the reference field names that go with the
					// library chosen above.
					if(DomainApplicationModel.Description.HmiProduct == (int)Syrofen.Support.Support.HmiProductBeta.PondPack)
					{
						inletChartReference = element.EngineeringReferenceField("HmiCulvertInletChart");
						nomographTypeReference = element.EngineeringReferenceField("HmiCulvertInletNomograph");
						equationFormReference = element.EngineeringReferenceField("HmiCulvertInletEquationForm");
						barrelShapeReference = element.EngineeringReferenceField("HmiCulvertInletShape");
						inletRefK = element.EngineeringReferenceField("HmiCulvertInletK") as IUnitizedField;
						inletRefC = element.EngineeringReferenceField("HmiCulvertInletC") as IUnitizedField;
						inletRefM = element.EngineeringReferenceField("HmiCulvertInletM") as IUnitizedField;
						inletRefY = element.EngineeringReferenceField("HmiCulvertInletY") as IUnitizedField;
						inletRefKe = element.EngineeringReferenceField("HmiCulvertInletKe") as IUnitizedField;
						inletRefKr = element.EngineeringReferenceField("HmiCulvertInletKr") as IUnitizedField;
						inletRefSCF = element.EngineeringReferenceField("HmiCulvertInletSlopeCorrectionFactor") as IUnitizedField;
					}
					else // for sewercad and culvert
					{
						inletChartReference = element.EngineeringReferenceField("CulvertInletChart");
						nomographTypeReference = element.EngineeringReferenceField("CulvertNomographType");
						equationFormReference = element.EngineeringReferenceField("InletEquationForm");
						barrelShapeReference = element.EngineeringReferenceField("BarrelShape");
						inletRefK = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertK") as IUnitizedField;
						inletRefC = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertC") as IUnitizedField;
						inletRefM = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertM") as IUnitizedField;
						inletRefY = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertY") as IUnitizedField;
						inletRefKe = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertKe") as IUnitizedField;
						inletRefKr = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertKr") as IUnitizedField;
						inletRefSCF = element.EngineeringReferenceField("CulvertInletCoefficients_CulvertSlopeCorrection") as IUnitizedField;
					}
					IEditField inletChart = this.CollectionFieldListManager.
						Field("InletChart") as IEditField;
					IEditField nomographType = this.CollectionFieldListManager.
						Field("NomographType") as IEditField;
					IEditField inletDescription = this.CollectionFieldListManager.
						Field("CulvertType_InletDescription") as IEditField;
					
					// Chart, nomograph and equation form are stored as ints, matching the choice
					// fields built in InitializeFieldDefinitions.
					inletChart.SetValue(this.ElementId, (int)inletChartReference.GetValue(element.Id));
					nomographType.SetValue(this.ElementId, (int)nomographTypeReference.GetValue(element.Id));
					IEditField equationForm = this.CollectionFieldListManager.
						Field("EquationForm") as IEditField;
					IEditField barrelShape = this.CollectionFieldListManager.
						Field("CulvertType") as IEditField;
					IEditField K = this.CollectionFieldListManager.
						Field("CulvertType_K") as IEditField;
					IEditField C = this.CollectionFieldListManager.
						Field("CulvertType_C") as IEditField;
					IEditField M = this.CollectionFieldListManager.
						Field("CulvertType_M") as IEditField;
					IEditField Y = this.CollectionFieldListManager.
						Field("CulvertType_Y") as IEditField;
					IEditField Ke = this.CollectionFieldListManager.
						Field("CulvertType_Ke") as IEditField;
					IEditField Kr = this.CollectionFieldListManager.
						Field("CulvertType_Kr") as IEditField;
					IEditField slopeCorrectionFactor = this.CollectionFieldListManager.
						Field("CulvertType_SlopeCorrectionFactor") as IEditField;
					
					// The library entry's label becomes the culvert's inlet description.
					inletDescription.SetValue(this.ElementId, labelReference.GetValue(element.Id));

					equationForm.SetValue(this.ElementId,
					                      (int)equationFormReference.GetValue(element.Id));
					
					K.SetValue(this.ElementId, 
						inletRefK.GetDoubleValue(element.Id));
					C.SetValue(this.ElementId, 
						inletRefC.GetDoubleValue(element.Id));
					M.SetValue(this.ElementId, 
						inletRefM.GetDoubleValue(element.Id));
					Y.SetValue(this.ElementId,
						inletRefY.GetDoubleValue(element.Id));
					Kr.SetValue(this.ElementId, 
						inletRefKr.GetDoubleValue(element.Id));
					Ke.SetValue(this.ElementId,
						inletRefKe.GetDoubleValue(element.Id));
					slopeCorrectionFactor.SetValue(this.ElementId, 
						inletRefSCF.GetDoubleValue(element.Id));

					// Maps the library shape to the CulvertType numbers FilteredFieldDefinitions
					// uses: CircularPipe becomes 0 and BoxPipe becomes 1. Any other shape leaves
					// CulvertType unchanged.
					BarrelShape barrelShapeValue = (BarrelShape)barrelShapeReference.GetValue(element.Id);
					if(barrelShapeValue == BarrelShape.CircularPipe)
					{
						barrelShape.SetValue(this.ElementId, 0);
					}
					else if (barrelShapeValue == BarrelShape.BoxPipe)
					{
						barrelShape.SetValue(this.ElementId, 1);
					}

					// Commit stores all the values written above, and the event then tells bound
					// views that items changed.
					Commit();
					
					this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
				}
			}
			finally
			{
				libForm.Dispose();
			}
		}
		#endregion

	    #endregion
	}
}
