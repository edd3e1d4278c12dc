/*
 * Turns one catalog conduit entry and a chosen class size into a hydraulic cross-section for a
 * GVFConduit, reporting bad catalog data as notifications while still building a section where it
 * can. GetCatalogConduitSection reads the catalog shape and material, maps the shape to a solver
 * shape, finds the class-size row, builds the section, checks sizes and sets the friction value
 * for the chosen method. Open irregular channels are built by ReadConduitIrregularChannelData.
 * Field values come through lazily cached properties kept for the reader's lifetime.
 * SetIsValidating should run before reading, and ValidatedCatalogConduitMap limits the shared size
 * and friction errors to one report per catalog conduit.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using WeightingRoughnessMethod = Syrofen.Domain.ModelingObjects.Enumerations.WeightingRoughnessMethod;

namespace Syrofen.Calculations.Melrevik
{
	#region Class : MelrevikCatalogConduitDataReader	
	/// <summary>
	/// Reads catalog conduit data for the numerical engine through the base class's engine input
	/// and data reader. The field dictionaries and validators below are filled on first use and
	/// never cleared, so values read once stay with this instance for its whole life.
	/// </summary>
	public class MelrevikCatalogConduitDataReader : MelrevikElementDataReaderBase, ICatalogConduitDataReader
	{
		#region Constructor

		/// <summary>
		/// Creates a catalog conduit data reader.
		/// </summary>
		/// <param name="engineDataReader">The engine data reader.</param>
		/// <param name="engineInput">The numerical engine input.</param>
		public MelrevikCatalogConduitDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
			: base(engineDataReader, engineInput)
		{
		}

		#endregion

		#region Overridden Methods. 

		/// <summary>
		/// Gets the catalog conduit section object specified by the catalog conduit Id.
		/// </summary>
		/// <param name="catalogConduitId">The catalog conduit id.</param>
		/// <param name="classSize">The size of /classification.</param>
		/// <param name="hmFrictionMethod">Friction method.</param>
		/// <param name="hydraulicsFrictionMethod">Hydraulics friction methods object.</param>
		/// <param name="conduit">The conduit .</param>
		/// <param name="isRunDesign">Indicates whether it is a RunDesign.</param>
		/// <param name="conduitShapeInCatalog">Out parameter. The catalog conduite shape.</param>
		/// <param name="conduitThickness">Out parameter. The thickness of the conduit.</param>
		/// <param name="material">Out parameter. The material the conduit is made of.</param>		
		/// <returns>The catalog conduit section object.</returns>
		public UniformFlowSectionBase GetCatalogConduitSection(int catalogConduitId, string classSize, HmFrictionMethodEnum hmFrictionMethod,
															   Hydraulics.FrictionMethods.IFrictionMethod hydraulicsFrictionMethod,
															   GVFConduit conduit, bool isRunDesign, out CatalogConduitShapeEnum conduitShapeInCatalog, out string material, out double conduitThickness)
		{
			// Span and rise stay 0 for shapes that do not read them, and the two flags tell the
			// shared size check after the switch which of span and rise must be positive.
			UniformFlowSectionBase conduitSection			= null;
			double span										= 0;
			double rise										= 0;
			bool requireBottomWidth							= false;
			bool requireRise								= false;

			// Shape and material come from whole-table dictionaries loaded once and indexed by
			// catalog conduit id; both out values are set here, first, so they are already
			// assigned if the design-run branch returns early.
			conduitShapeInCatalog							= (CatalogConduitShapeEnum)CatalogConduitShapeDic[catalogConduitId];
			material										= (string)CatalogConduitMaterialDic[catalogConduitId];
			// The solver shape is known before any class-row value is read, so the roughness-type
			// check and the design-run comparison can use it; an unlisted catalog shape maps to
			// Undefined.
			ConduitShapeEnum actualConduitShape				= GetConduitShapeIypeFromCatalogConduitShape(conduitShapeInCatalog);

			// The roughness type is read per call through the field rather than from the cached
			// CatalogConduitRoughnessTypeDic, and the validator checks that type against the
			// mapped solver shape for this conduit.
			IField roughnessTypeField						= CatalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
			CatalogConduitRoughnessTypeEnum roughnessTypeEnum	= (CatalogConduitRoughnessTypeEnum)roughnessTypeField.GetValue(catalogConduitId);
			ConduitValidater.ValidateAgainstInvalidRoughnessTypeByShapeType(conduit.HmiID, roughnessTypeEnum,
																			actualConduitShape, m_isValidating);
	
			//If it is a RunDesign and the conduit shape is different from the designed conduit shape, don't find the catalog conduit
			//because it would not be used.
			if (isRunDesign)
			{
				// In a design run a shape mismatch retags the conduit with the catalog's shape and
				// returns null, so the caller gets no section; conduitThickness is set to 0
				// because every out parameter must be assigned before a return, while shape and
				// material were assigned above.
				if (actualConduitShape != conduit.ConduitShape)
				{
					conduit.ConduitShape					= actualConduitShape;
					conduitThickness						= 0;
					return null;
				}						
			}

			#region Read catalog info According to conduit shape.

			// The class-size collection is a nested table stored per catalog conduit; its field
			// list manager gives access to the class rows and their columns, and every later
			// class-row read goes through it.
			IField classSizeField							= EngineInput.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
			ICollectionFieldListManager classColFieldListManager	= (ICollectionFieldListManager)classSizeField.GetValue(catalogConduitId);
			IField classSizeFieldInCol								= classColFieldListManager.Field("ClassSizeCollection_Guid");
			// Builds a one-condition filter that picks the class row whose Guid column equals the
			// requested class size.
			FilterContextCollection filterCollection	= new FilterContextCollection();
			if (classSize == null)
				classSize								= string.Empty;
			filterCollection.Add(classSizeFieldInCol, ComparisonOperator.EqualTo, classSize);	//classSize could be null, so you must keep <object>type.
			// The selection uses an empty sort and the single filter; the result is cast to
			// HmIDCollection, and a null result is treated the same as no match.
			HmIDCollection classIdCol					= (HmIDCollection)((ISelectableManager)classColFieldListManager).SelectElementIDs(new SortContextCollection(), filterCollection);

			// -1 means no unique class row: the key is taken only when exactly one row matches, so
			// zero or several matches leave every later class-row read using -1.
			int classColKey								= -1;
			
			if (classIdCol != null && classIdCol.Count == 1)
				classColKey								= classIdCol[0];
			
			// Rise and span are read with whatever working unit these fields already carry,
			// whereas thickness and the pipe-arch fields have their working unit set explicitly
			// before reading.
			IUnitizedField riseField					= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_Rise");
			IUnitizedField spanField					= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_Span");
			IUnitizedField thicknessField				= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_WallWidth");
			// Setting the working unit before GetValue makes the thickness come back in feet; it
			// is read before the shape switch, so the out value holds for every shape, including
			// the unknown-shape return.
			thicknessField.WorkingUnitIndex				= UnitConversionManager.UnitIndex.Feet;
			conduitThickness							= (double)thicknessField.GetValue(classColKey);

			// Each case reads its dimensions from the class row, builds the matching section, tags
			// the conduit with the solver shape and sets the flags for the shared checks; the tags
			// must stay in step with GetConduitShapeIypeFromCatalogConduitShape, which the
			// design-run comparison relies on.
			switch (conduitShapeInCatalog)
			{
				// Table-based shapes such as this one take only the rise, so only requireRise is
				// set and span stays 0.
				case CatalogConduitShapeEnum.BasketHandlePipe:
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new BasketHandleTableBasedSection(rise);
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.BasketHandleConduitType;
					break;
				// Catenary pipe is built as a trapezoid whose bottom width is the span and whose
				// side slopes are both 0.001, close to a vertical-walled rectangle span wide and
				// rise high; the conduit is tagged trapezoidal, matching the shape map.
				case CatalogConduitShapeEnum.CatenaryPipe:
					rise								= riseField.GetDoubleValue(classColKey);
					span								= spanField.GetDoubleValue(classColKey);
					conduitSection						= new TrapezoidalSection(span, 0.001, 0.001, rise);
					requireBottomWidth					= true;
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.TrapezoidalConduitType;					
					break;
				// Box reads span then rise, and both are checked positive after the switch.
				case CatalogConduitShapeEnum.Box:
					span								= spanField.GetDoubleValue(classColKey);
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new BoxSection(span, rise);
					requireBottomWidth					= true;
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.BoxConduitType;
					break;
				case CatalogConduitShapeEnum.CatenaryArchTableBased:
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new CatenaryArchTableBasedSection(rise);
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.CatenaryConduitType;
					break;
				case CatalogConduitShapeEnum.CircularPipe:	// the value 139's schema stores for a circular class
				case CatalogConduitShapeEnum.Circular:
					// Circular reads only the inside diameter and sets neither flag, so the
					// diameter gets its own positive check here, which runs on every call and is
					// not limited by ValidatedCatalogConduitMap.
					IUnitizedField diameterField		= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_InsideDiameter");
					double diameter						= diameterField.GetDoubleValue(classColKey);
					// A diameter below SMALLVALUE raises an error notification, but the section is
					// still built with that value and returned.
					if (diameter < SMALLVALUE)
					{
						//In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
							              				  CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
								          				  TextManager.Current["diameter"];

						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
					conduitSection						= new CircularSection(diameter);
					conduit.ConduitShape				= ConduitShapeEnum.CircularConduitType;
					break;
				case CatalogConduitShapeEnum.Egg:
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new EggTableBasedSection(rise);
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.EggConduitType;
					break;
				case CatalogConduitShapeEnum.Elliptical:
					span								= spanField.GetDoubleValue(classColKey);
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new EllipseSection(span, rise);					
					requireBottomWidth					= true;
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.EllipseConduitType;
					break; 
				case CatalogConduitShapeEnum.Gothic:
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new GothicTableBasedSection(rise);
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.GothicConduitType;
					break;
				case CatalogConduitShapeEnum.Horseshoe:
					rise								= riseField.GetDoubleValue(classColKey);
					conduitSection						= new HorseshoeTableBasedSection(rise);
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.HorseshoeConduitType;
					break;
				// The irregular closed shape reads a depth-width curve from a collection nested
				// inside the class row; no span or rise is required because the curve itself gives
				// the size.
				case CatalogConduitShapeEnum.Irregular:
					IField irregClosedColumnField		= classColFieldListManager.Field("IrregClosedDepthWidthCurve");
					// GetValue on the class key returns the nested curve table for that one class
					// only.
					ICollectionFieldListManager irregClosedFieldListManager	= (ICollectionFieldListManager)irregClosedColumnField.GetValue(classColKey);
					IUnitizedField widthField			= (IUnitizedField)irregClosedFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
					IUnitizedField elevationField		= (IUnitizedField)irregClosedFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
					// Both arrays get one entry per curve row, and row i of the width and
					// elevation columns fills index i of each, so widths and elevations stay
					// paired.
					int count							= irregClosedFieldListManager.Count;
					double[] widths						= new double[count];
					double[] elevations					= new double[count];
					for (int i = 0; i < count; i++)
					{
						widths[i]						= widthField.GetDoubleValue(i);
						elevations[i]					= elevationField.GetDoubleValue(i);
					}
					requireBottomWidth					= false;
					requireRise							= false;
					// Widths are passed before elevations.
					conduitSection						= new IrregularClosedSection(widths, elevations);
					conduit.ConduitShape				= ConduitShapeEnum.IrregularClosedSectionType;
					break;
				// The modified basket handle section is created empty and given rise and span
				// through its properties; the dedicated validator then checks the rise and span
				// pair for this catalog conduit.
				case CatalogConduitShapeEnum.ModBasketHandle:
					rise								= riseField.GetDoubleValue(classColKey);
					span								= spanField.GetDoubleValue(classColKey);
					conduitSection						= new ModifiedBasketHandleSection();
					((ModifiedBasketHandleSection)conduitSection).Rise = rise;
					((ModifiedBasketHandleSection)conduitSection).Span = span;
					requireBottomWidth					= true;
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.ModBasketHandleConduitType;
					ConduitValidater.ValidateModifiedBasketHandle(catalogConduitId, rise, span, m_isValidating);
					break;
				// ParabolicSection takes rise before span, the reverse order of BoxSection and
				// EllipseSection.
				case CatalogConduitShapeEnum.ParabolicChannel:
					rise								= riseField.GetDoubleValue(classColKey);
					span								= spanField.GetDoubleValue(classColKey);
					conduitSection						= new ParabolicSection(rise, span);
					requireBottomWidth					= true;
					requireRise							= true;
					conduit.ConduitShape				= ConduitShapeEnum.ParabolicChannelType;
					break;
				// Pipe arch needs five extra geometry columns from the class row; each field's
				// working unit is set before reading, so the area arrives in square feet and the
				// four lengths in feet.
				case CatalogConduitShapeEnum.PipeArch:
					span								= spanField.GetDoubleValue(classColKey);
					rise								= riseField.GetDoubleValue(classColKey);
					IUnitizedField fullAreaField		= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_FullArea");
					fullAreaField.WorkingUnitIndex      = UnitConversionManager.UnitIndex.SquareFeet;
					IUnitizedField bottomDistanceField	= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_BottomDistance");
					bottomDistanceField.WorkingUnitIndex= UnitConversionManager.UnitIndex.Feet;
					IUnitizedField bottomRadiusField    = (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_BottomRadius");
					bottomRadiusField.WorkingUnitIndex  = UnitConversionManager.UnitIndex.Feet;
					IUnitizedField cornerRadiusField    = (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_CornerRadius");
					cornerRadiusField.WorkingUnitIndex  = UnitConversionManager.UnitIndex.Feet;
					IUnitizedField topRadiusField		= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_TopRadius");
					topRadiusField.WorkingUnitIndex     = UnitConversionManager.UnitIndex.Feet;
					double fullArea						= fullAreaField.GetDoubleValue(classColKey);
					double bottomDistance				= bottomDistanceField.GetDoubleValue(classColKey);
					double bottomRadius					= bottomRadiusField.GetDoubleValue(classColKey);
					double cornerRadius					= cornerRadiusField.GetDoubleValue(classColKey);
					double topRadius					= topRadiusField.GetDoubleValue(classColKey);
					
					// Labels are localized once here and reused by every pipe-arch notification
					// below.
					string conduitLabelString			= TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId);
					string fullAreaLabel				= TextManager.Current["fullarea"];
					string bottomDistanceLabel			= TextManager.Current["bottomdistance"];
					string bottomRadiusLabel			= TextManager.Current["bottomradius"];
					string cornerRadiusLabel			= TextManager.Current["cornerradius"];
					string topRadiusLabel				= TextManager.Current["topradius"];
					string riseLabel					= TextManager.Current["conduitrise"];
					string spanLabel					= TextManager.Current["conduitspan"];

					// Each of the five geometry values below SMALLVALUE raises its own error
					// notification; none of these checks stops the section from being built.
					if (fullArea < SMALLVALUE)
					{
						string fullAreaNotificationLabel= conduitLabelString + " " + fullAreaLabel;
						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, fullAreaNotificationLabel, m_isValidating);
					}
					if (bottomDistance < SMALLVALUE)
					{
						string bottomDistanceNotificationLabel	= conduitLabelString + " " + bottomDistanceLabel;
						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, bottomDistanceNotificationLabel, m_isValidating);
					}
					if (bottomRadius < SMALLVALUE)
					{
						string bottomRadiusNotificationLabel	= conduitLabelString + " " + bottomRadiusLabel;
						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, bottomRadiusNotificationLabel, m_isValidating);
					}
					if (cornerRadius < SMALLVALUE)
					{
						string cornerNotificationLabel	= conduitLabelString + " " + cornerRadiusLabel;
						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, cornerNotificationLabel, m_isValidating);
					}
					if (topRadius < SMALLVALUE)
					{
						string topRadiusNotificationLabel		= conduitLabelString + " " + topRadiusLabel;
						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, topRadiusNotificationLabel, m_isValidating);
					}

					// The following comparisons raise information-level notices, not errors, when
					// the expected ordering fails: bottom distance at or below corner radius,
					// bottom radius at or below bottom distance, top radius at or below corner
					// radius, rise at or below top radius, and top radius at or below half the
					// span. For example span 6 with top radius 3 gives 3 <= 3 and raises the
					// half-span notice.
					if (bottomDistance <= cornerRadius)
						CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Information, catalogConduitId, 
																						   conduitLabelString, bottomDistanceLabel, cornerRadiusLabel, m_isValidating);
					if (bottomRadius <= bottomDistance)
						CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Information, catalogConduitId, 
																						   conduitLabelString, bottomRadiusLabel, bottomDistanceLabel, m_isValidating);
					if (topRadius <= cornerRadius)
					    CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Information, catalogConduitId, 
																						   conduitLabelString, topRadiusLabel, cornerRadiusLabel, m_isValidating);
					if (rise <= topRadius)
					    CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Information, catalogConduitId, 
																						   conduitLabelString, riseLabel, topRadiusLabel, m_isValidating);
					if (topRadius <= span /2)
					{
						string halfSpanLabel						= TextManager.Current["halfconduitspan"];
						CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Information, catalogConduitId,
																						   conduitLabelString, topRadiusLabel, halfSpanLabel, m_isValidating);
					}
					// The full area must lie between a circle of diameter rise and a rectangle
					// rise high and two top radii wide: rise 2 gives minArea = pi*2*2/4 = 3.14,
					// top radius 1.5 gives maxArea = 2*1.5*2 = 6, so a full area of 5 passes and 7
					// raises an information notice.
					double minArea							= (Math.PI * rise * rise )/ 4;
					double maxArea							= rise * topRadius * 2;
					if ((fullArea < minArea) || (fullArea > maxArea))
					{
						// The notice formats the bounds with the numeric formatter of the
						// catalog-level PipeArchType_FullArea field, not the class-row field read
						// above.
						IField fullAreaFieldFromManager			= CatalogConduitManager.SupportElementField("PipeArchType_FullArea");
						string valueTypeString					= ((IDomainField)fullAreaFieldFromManager).FieldType.NumericFormatterName;
						CatalogConduitValidater.CreatePipeArchAreaMustBeInRangeUserNotification(NotificationLevel.Information, catalogConduitId, conduitLabelString, minArea, maxArea, valueTypeString, m_isValidating);
					}

					// Rise greater than span is the one pipe-arch size mismatch raised at error
					// level.
					if (rise > span)
 					    CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Error, catalogConduitId,
																						   conduitLabelString, spanLabel, riseLabel, m_isValidating);

					// Span and rise are treated as feet and converted to inches for this
					// constructor, so a 3 ft span becomes 36, while full area and the radii are
					// passed as read in square feet and feet.
					conduitSection					= new PipeArchSection(Unit.Inches.ConvertFrom(span, Unit.Feet), Unit.Inches.ConvertFrom(rise, Unit.Feet), 
																		  fullArea, bottomDistance, bottomRadius, cornerRadius, topRadius);
					requireBottomWidth				= true;
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.PipeArchConduitType;
					break;
				// The power exponent comes from a catalog-level dictionary keyed by catalog
				// conduit id, so every class of one catalog conduit shares it; rise and span still
				// come from the class row.
				case CatalogConduitShapeEnum.PowerChannel:
					rise							= riseField.GetDoubleValue(classColKey);
					span							= spanField.GetDoubleValue(classColKey);
					double powerExponentN			= PowerFunctionExponentN[catalogConduitId];
					conduitSection					= new PowerFunctionSection(rise, span, powerExponentN);
					requireBottomWidth				= true;
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.PowerChannelType;
					break;
				// Bottom radius, like the power exponent, is per catalog conduit and read in feet
				// through RectRoundBottomRadius.
				case CatalogConduitShapeEnum.RectangularRoundBottom:
					rise							= riseField.GetDoubleValue(classColKey);
					span							= spanField.GetDoubleValue(classColKey);
					double bottomRadius2			= RectRoundBottomRadius[catalogConduitId];
					conduitSection					= new RectangularRoundBottomSection(rise, span, bottomRadius2);
					requireBottomWidth				= true;
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.RectRoundChannelType;
					break;
				// The triangle height is per catalog conduit; after the section is built, the
				// validator checks it against the class rise.
				case CatalogConduitShapeEnum.RectangularTriangularBottom:
					rise							= riseField.GetDoubleValue(classColKey);
					span							= spanField.GetDoubleValue(classColKey);
					double bottomHeight				= RectTriangleHeight[catalogConduitId];
					conduitSection					= new RectangularTriangularBottomSection(rise, span, bottomHeight);
					requireBottomWidth				= true;
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.RectTriangleChannelType;
					ConduitValidater.ValidateRectTriangular(catalogConduitId, rise, bottomHeight, m_isValidating);
					break;
				case CatalogConduitShapeEnum.SemiCircular:
					rise							= riseField.GetDoubleValue(classColKey);
					conduitSection					= new SemiCircularTableBasedSection(rise);
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.SemiCircularConduitType;
					break;
				case CatalogConduitShapeEnum.SemiEllipticalPipe:
					rise							= riseField.GetDoubleValue(classColKey);
					conduitSection					= new SemiEllipticalTableBasedSection(rise);
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.SemiEllipseConduitType;
					break;
				// Trapezoidal takes bottom width and side slopes from the class row but its rise
				// from the catalog-level CatalogConduitRise dictionary in feet, so all classes
				// share one rise; neither flag is set, so it relies on its own checks here rather
				// than the shared span and rise checks.
				case CatalogConduitShapeEnum.Trapezoidal:					
					IUnitizedField bottomWidthField	= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_BottomWidth");
					IUnitizedField leftSlopeField	= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_LeftSideSlope");
					IUnitizedField rightSlopeField	= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_RightSideSlope");	

					double bottomWidth				= bottomWidthField.GetDoubleValue(classColKey);
					// Bottom width must be positive, while each side slope only has to be no lower
					// than -SMALLVALUE, so a zero slope, which gives a vertical wall, is accepted.
					if (bottomWidth < SMALLVALUE)
					{
						//In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
														  CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
														  TextManager.Current["bottomwidth"];

						CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
					double leftSideSlope			= leftSlopeField.GetDoubleValue(classColKey);
					if (leftSideSlope < -SMALLVALUE)
					{
						//In catalog conduit %%%, xx %% cannot be negative.
						string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
														  CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
														  TextManager.Current["leftslope"];

						CatalogConduitValidater.CreateValueNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
				
					double rightSideSlope			= rightSlopeField.GetDoubleValue(classColKey);
					if (rightSideSlope < -SMALLVALUE)
					{
						//In catalog conduit %%%, xx %% cannot be negative.
						string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
														  CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
														  TextManager.Current["rightslope"];

						CatalogConduitValidater.CreateValueNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}

					rise							= CatalogConduitRise[catalogConduitId];
					conduitSection					= new TrapezoidalSection(bottomWidth, leftSideSlope, rightSideSlope, rise);
					conduit.ConduitShape			= ConduitShapeEnum.TrapezoidalConduitType;
					break;
				// V is a trapezoid with zero bottom width; calculatedBottomWidth is passed as both
				// side slopes and equals half the span over the rise, so span 4 and rise 2 give 1
				// and a top width of 0 + 2*1*2 = 4, the span. A rise of zero or less gives 0
				// instead of dividing by zero, and the rise check after the switch reports it.
				case CatalogConduitShapeEnum.V:
					rise							= riseField.GetDoubleValue(classColKey);
					span							= spanField.GetDoubleValue(classColKey);
					double calculatedBottomWidth	= 0;
					if (rise > 0)
						calculatedBottomWidth		= ((span/2) / rise);
					else
						calculatedBottomWidth		= 0;
					
					conduitSection					= new TrapezoidalSection(0, calculatedBottomWidth, calculatedBottomWidth, rise);
					requireBottomWidth				= true;
					requireRise						= true;
					conduit.ConduitShape			= ConduitShapeEnum.TriangularChannelType;
					break;
				// Open irregular channels have no class-row geometry; the whole station-elevation
				// and roughness setup is delegated, and the size flags stay false because the
				// station table defines the size.
				case CatalogConduitShapeEnum.IrregularChannel:
					// The reader's own validating flag is passed on, so the helper reports with
					// the same setting.
					conduitSection					= ReadConduitIrregularChannelData(catalogConduitId, hmFrictionMethod, m_isValidating);
				
					requireBottomWidth				= false;
					requireRise						= false;
					conduit.ConduitShape			= ConduitShapeEnum.IrregularChannel;
					break;
				// An unknown shape raises an error against the conduit's HmiID rather than the
				// catalog id and returns null; thickness is already set and the conduit's shape is
				// not changed.
				default:
					CatalogConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID, "CatalogConduitShape_Unknown", m_isValidating);					
					return null;
			}

			#endregion

			#region Validate whether shape size is zero.

			// The shared size checks run only for the flags the chosen case set, and only until
			// this catalog conduit has been returned once, because the map is filled at the end of
			// this method; later calls for the same id with other class sizes skip them.
			if(requireBottomWidth)
			{
				if (span < SMALLVALUE && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
				{
					// In catalog conduit %%%, xx %% cannot be 0 or negative.
					string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
						CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
						TextManager.Current["conduitspan"];

					CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
				}
			}

			if (requireRise)
			{
				// Mirrors the span check for rise, reported under the conduit rise label.
				if (rise < SMALLVALUE && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
				{
					// In catalog conduit %%%, xx %% cannot be 0 or negative.
					string conduitLabel				= TextManager.Current["CatalogConduit"] + " " +
						CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
						TextManager.Current["conduitrise"];

					CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
				}
			}

			#endregion

			#region Read and set friction factor.
										
			// All four friction columns are looked up for every shape, but only the one for the
			// chosen method is read below.
			IUnitizedField manningsNField					= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_ManningsN");		
			IUnitizedField kuttersNField					= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_KuttersN");
			IUnitizedField darcyWeisbachEField				= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_DarcyWeisbachE");
			IUnitizedField hazenWilliamsCField				= (IUnitizedField)classColFieldListManager.Field("ClassSizeCollection_HazenWilliamsC");			
			
			// The caller's friction method object is attached before the factor is chosen.
			conduitSection.FrictionMethod					= hydraulicsFrictionMethod;
			double frictionFactor							= 0;
	
			// Open irregular channels take the friction value from the catalog-level
			// constant-roughness dictionaries keyed by catalog conduit id; every other shape reads
			// it from the class row. A friction method outside the four cases leaves the factor at
			// 0.
			switch (hmFrictionMethod)
			{
				case HmFrictionMethodEnum.Mannings:
					if(conduitShapeInCatalog == CatalogConduitShapeEnum.IrregularChannel)
						frictionFactor						= (double)ManningsNDic[catalogConduitId];
					else
						frictionFactor						= manningsNField.GetDoubleValue(classColKey);

					// A non-positive factor raises one error per catalog conduit, gated by the
					// same map as the size checks.
					if ((frictionFactor < SMALLVALUE) && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
					{
						// In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel					= TextManager.Current["CatalogConduit"] + " " +
							                                  CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
															  TextManager.Current["Mannings"];

						CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
					break;
				case HmFrictionMethodEnum.DarcyWeisbach:
					if(conduitShapeInCatalog == CatalogConduitShapeEnum.IrregularChannel)
						frictionFactor						= (double)DarcyWeisbachEDic[catalogConduitId];
					else
						frictionFactor						= darcyWeisbachEField.GetDoubleValue(classColKey);

					// The Darcy-Weisbach positive check uses a fixed 1e-7 threshold rather than
					// SMALLVALUE; the catalog-level Darcy-Weisbach dictionary is read in feet.
					if ((frictionFactor < 1e-7) && !ValidatedCatalogConduitMap.Contains(catalogConduitId))					
					{
						// In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel					= TextManager.Current["CatalogConduit"] + " " +
							CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
							TextManager.Current["DarcyWeisbach"];

						CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}		
					break;
				case HmFrictionMethodEnum.HazenWilliams:
					if(conduitShapeInCatalog == CatalogConduitShapeEnum.IrregularChannel)
						frictionFactor						= (double)HazenWilliamsCDic[catalogConduitId];
					else
						frictionFactor						= hazenWilliamsCField.GetDoubleValue(classColKey);

					if ((frictionFactor < SMALLVALUE) && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
					{
						// In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel					= TextManager.Current["CatalogConduit"] + " " +
							CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
							TextManager.Current["HazenWilliams"];

						CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
					break;
				case HmFrictionMethodEnum.Kutters:
					if(conduitShapeInCatalog == CatalogConduitShapeEnum.IrregularChannel)
						frictionFactor						= (double)KuttersNDic[catalogConduitId];
					else
						frictionFactor						= kuttersNField.GetDoubleValue(classColKey);

					if ((frictionFactor < SMALLVALUE) && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
					{
						// In catalog conduit %%%, xx %% cannot be 0 or negative.
						string conduitLabel					= TextManager.Current["CatalogConduit"] + " " +
							CatalogConduitLabelField.GetValue(catalogConduitId) + " " +
							TextManager.Current["Kutters"];

						CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
					}
					break;					
				default:
					break;
			}

			// Roughness and FrictionFactor receive the same number; for an irregular channel this
			// single value is separate from the per-segment array the section was built with.
			conduitSection.Roughness						= frictionFactor;
			conduitSection.FrictionFactor					= frictionFactor;
			
			#endregion
			
			// Marking the id here means the span, rise and friction errors above are raised at
			// most once per catalog conduit for the life of this reader, since nothing in this
			// class clears the map.
			ValidatedCatalogConduitMap[catalogConduitId]	= true;
			return conduitSection;
		}
		#endregion

		/// <summary>
		/// Builds an open irregular-channel section from the catalog conduit's station-elevation
		/// table and its roughness settings. Stations are nudged to be strictly increasing,
		/// roughness values are arranged into segments for the friction method and roughness type,
		/// and the start and end arrays give each segment's first and last station index. Problems
		/// are reported through notifications and the section is still returned.
		/// </summary>
		private IrregularSection ReadConduitIrregularChannelData(int catalogConduitId, HmFrictionMethodEnum hmFrictionMethod, bool isValidating)
		{
			// The collection field holds one table per catalog conduit; its manager supplies the
			// station, elevation and roughness columns as row-indexed dictionaries.
			IField irregularChannelField					= CatalogConduitManager.SupportElementField("IrregularChannelCollection");
			IField openChannelWeightingMethodField			= CatalogConduitManager.SupportElementField("OpenChannelWeightingMethod");
			WeightingRoughnessMethod weightingRoughnessMethod= (WeightingRoughnessMethod)openChannelWeightingMethodField.GetValue(catalogConduitId);
			ICollectionFieldListManager irregularChannelFieldListManager	= (ICollectionFieldListManager)irregularChannelField.GetValue(catalogConduitId);
			IField irregularChannelStationField				= irregularChannelFieldListManager.Field("IrregularChannelCollection_Station");
			IField irregularChannelElevationField			= irregularChannelFieldListManager.Field("IrregularChannelCollection_Elevation");

			#region Read Station and Elevation Data
						
			int count;
			// All arrays are sized by row count, and the dictionaries from GetValues are indexed 0
			// to count-1 in the loops below.
			int irregularChannelCount						= irregularChannelFieldListManager.Count;
			double[] irregularChannelStations				= new double[irregularChannelCount];
			double[] irregularChannelElevations				= new double[irregularChannelCount];
			double[] roughnessArray							= null;
			double[] indexForStartPoints					= null;
			double[] indexForEndPoints						= null;
			// Stations are read once as a whole dictionary and used by both validators and by the
			// read loop.
			IDictionary irregularChannelStationDic			= irregularChannelStationField.GetValues();
			string irregularChannelStationFieldName			= TextManager.Current["IrregularChannelCollection_Station"];
            string irregularChannelColumnName				= TextManager.Current["IrregularChannelCollection"];			
			// At least 3 rows and ascending stations are required; these only raise notifications,
			// and the loop below still keeps the stations increasing on its own.
			ConduitValidater.ValidateNumberOfItemsInTable(NotificationLevel.Error, catalogConduitId, irregularChannelColumnName, 3, irregularChannelStationDic, isValidating);
			ConduitValidater.ValidateDataInAscendingOrder(NotificationLevel.Error, catalogConduitId, irregularChannelStationFieldName, irregularChannelColumnName, irregularChannelStationDic, isValidating);

			IDictionary irregularChannelElevationDic		= irregularChannelElevationField.GetValues();
			// The very negative starting value lets the first station through unchanged.
			double lastStation								= -9.999999999e+009;

			#region reading Data
			// Any station not at least SMALLVALUE above the previous one is moved to the previous
			// plus 0.01, so stations 0, 0, 5 become 0, 0.01, 5 and 10, 8 become 10, 10.01; the
			// adjusted value becomes the new previous, keeping the array strictly increasing.
			for(count = 0; count < irregularChannelCount; count++)
			{
				double stationValue							= (double)irregularChannelStationDic[count];
				// make sure the station values are monotonic increasing
				if((stationValue - lastStation) < SMALLVALUE)
					stationValue							= lastStation + 0.01;
				irregularChannelStations[count]				= stationValue;
				// Elevations are copied unchanged; only stations are adjusted.
				irregularChannelElevations[count]			= (double)irregularChannelElevationDic[count];
				lastStation									= stationValue;
			}

			// Elevations are validated as one array after all rows are read.
			ConduitValidater.ValidateIrregularChannelsElevationValues(catalogConduitId, irregularChannelElevations, isValidating);


			#endregion

			#endregion

			#region Read Roughness according to conduit RoughnessType and hmFrictionMethod

			// The bank Manning's fields are fetched up front because the BankChannel case of the
			// index switch below falls back to them.
			IUnitizedField leftBankManningsNField			= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_LeftManningsN");
			IUnitizedField channelManningsNField			= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_ChannelManningsN");
			IUnitizedField rightBankManningsNField			= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_RightManningsN");
			IField roughnessTypeField						= CatalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
			CatalogConduitRoughnessTypeEnum roughnessTypeEnum	= (CatalogConduitRoughnessTypeEnum)roughnessTypeField.GetValue(catalogConduitId);

			// Roughness values are chosen by friction method and then roughness type. BankChannel
			// gives three values for left bank, channel and right bank, each checked positive;
			// Irregular gives one value per segment between adjacent stations. Constant is handled
			// in the next switch, and any other combination leaves the array null here.
			switch(hmFrictionMethod)
			{
				case HmFrictionMethodEnum.Mannings:
					switch(roughnessTypeEnum)
					{
						case CatalogConduitRoughnessTypeEnum.BankChannel:
							double leftRoughness			= leftBankManningsNField.GetDoubleValue(catalogConduitId);
							if(leftRoughness < SMALLVALUE)
							{
								string conduitLabelString    = TextManager.Current["Left bank"] + " " + TextManager.Current["Mannings"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							double channelRoughness			= channelManningsNField.GetDoubleValue(catalogConduitId);
							if(channelRoughness < SMALLVALUE)
							{	
								string conduitLabelString	= TextManager.Current["CapitalChannel"]+ " " + TextManager.Current["Mannings"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							double rightRoughness			= rightBankManningsNField.GetDoubleValue(catalogConduitId);
							if(rightRoughness < SMALLVALUE)
							{							
								string conduitLabelString	= TextManager.Current["Right bank"] + " " + TextManager.Current["Mannings"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							
							// Index 0 is the left bank, 1 the channel and 2 the right bank,
							// matching the three segments built from the bank stations below.
							roughnessArray					= new double[]{leftRoughness, channelRoughness, rightRoughness};
							break;					
						case CatalogConduitRoughnessTypeEnum.Irregular:
							// n stations make n-1 segments, so the last row's roughness is not
							// read; 5 stations give 4 values from rows 0 to 3.
							roughnessArray					= new double[irregularChannelCount-1];
							// Row i's value becomes the roughness of the segment from station i to
							// station i+1, given the index arrays built for the Irregular type.
							IField manningsNField			= irregularChannelFieldListManager.Field("IrregularChannelCollection_ManningsN");
							IDictionary manningsNDic		= manningsNField.GetValues();
							for(int i = 0; i < irregularChannelCount-1; i++)
								roughnessArray[i]			= (double)manningsNDic[i];

							break;
					}					
					break;
				case HmFrictionMethodEnum.HazenWilliams:
					switch(roughnessTypeEnum)
					{
						case CatalogConduitRoughnessTypeEnum.BankChannel:
							// The Hazen-Williams, Darcy-Weisbach and Kutter's cases mirror the
							// Manning's case with their own bank fields, but they check left,
							// right and then channel, so their notifications come out in that
							// order.
							IUnitizedField leftBankHazenWilliamsCField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_LeftHazenWilliamsC");
							double leftRoughness				= leftBankHazenWilliamsCField.GetDoubleValue(catalogConduitId);
							IUnitizedField channelHazenWilliamsCField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_ChannelHazenWilliamsC");
							double channelRoughness				= channelHazenWilliamsCField.GetDoubleValue(catalogConduitId);
							IUnitizedField rightBankHazenWilliamsCField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_RightHazenWilliamsC");
							double rightRoughness				= rightBankHazenWilliamsCField.GetDoubleValue(catalogConduitId);
							if(leftRoughness < SMALLVALUE)
							{
								string conduitLabelString		= TextManager.Current["Left bank"] + " " + TextManager.Current["HazenWilliams"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(rightRoughness < SMALLVALUE)
							{							
								string conduitLabelString		= TextManager.Current["Right bank"] + " " + TextManager.Current["HazenWilliams"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(channelRoughness < SMALLVALUE)
							{	
								string conduitLabelString		= TextManager.Current["CapitalChannel"]+ " " + TextManager.Current["HazenWilliams"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							
							roughnessArray						= new double[]{leftRoughness, channelRoughness, rightRoughness};
							break;					
						case CatalogConduitRoughnessTypeEnum.Irregular:
							roughnessArray						= new double[irregularChannelCount-1];
							IField hazenWilliamsCField			= irregularChannelFieldListManager.Field("IrregularChannelCollection_HazenWilliamsC");
							IDictionary hazenWilliamsCDic		= hazenWilliamsCField.GetValues();
							for(int i = 0; i < irregularChannelCount-1; i++)
								roughnessArray[i]				= (double)hazenWilliamsCDic[i];

							break;
					}					
					break;
				case HmFrictionMethodEnum.DarcyWeisbach:
					switch(roughnessTypeEnum)
					{
						case CatalogConduitRoughnessTypeEnum.BankChannel:
							IUnitizedField leftBankDarcyWeisbachEField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_LeftDarcyWeisbachE");
							double leftRoughness					= leftBankDarcyWeisbachEField.GetDoubleValue(catalogConduitId);
							IUnitizedField channelDarcyWeisbachEField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_ChannelDarcyWeisbachE");
							double channelRoughness					= channelDarcyWeisbachEField.GetDoubleValue(catalogConduitId);
							IUnitizedField rightBankDarcyWeisbachEField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_RightDarcyWeisbachE");
							double rightRoughness					= rightBankDarcyWeisbachEField.GetDoubleValue(catalogConduitId);
							if(leftRoughness < SMALLVALUE)
							{
								string conduitLabelString			= TextManager.Current["Left bank"] + " " + TextManager.Current["DarcyWeisbach"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(rightRoughness < SMALLVALUE)
							{							
								string conduitLabelString			= TextManager.Current["Right bank"] + " " + TextManager.Current["DarcyWeisbach"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(channelRoughness < SMALLVALUE)
							{	
								string conduitLabelString			= TextManager.Current["CapitalChannel"]+ " " + TextManager.Current["DarcyWeisbach"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							
							roughnessArray						= new double[]{leftRoughness, channelRoughness, rightRoughness};
							break;					
						case CatalogConduitRoughnessTypeEnum.Irregular:
							roughnessArray						= new double[irregularChannelCount-1];
							IField darcyWeisbachEField			= irregularChannelFieldListManager.Field("IrregularChannelCollection_DarcyWeisbachE");
							IDictionary darcyWeisbachEDic		= darcyWeisbachEField.GetValues();
							for(int i = 0; i < irregularChannelCount-1; i++)
								roughnessArray[i]				= (double)darcyWeisbachEDic[i];
							break;
					}					
					break;
				case HmFrictionMethodEnum.Kutters:
					switch(roughnessTypeEnum)
					{
						case CatalogConduitRoughnessTypeEnum.BankChannel:
							IUnitizedField leftBankKuttersNField= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_LeftKuttersN");
							double leftRoughness				= leftBankKuttersNField.GetDoubleValue(catalogConduitId);
							IUnitizedField channelKuttersNField	= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_ChannelKuttersN");
							double channelRoughness				= channelKuttersNField.GetDoubleValue(catalogConduitId);
							IUnitizedField rightBankKuttersNField= (IUnitizedField)CatalogConduitManager.SupportElementField("BankChannelType_RightKuttersN");
							double rightRoughness				= rightBankKuttersNField.GetDoubleValue(catalogConduitId);
							if(leftRoughness < SMALLVALUE)
							{
								string conduitLabelString		= TextManager.Current["Left bank"] + " " + TextManager.Current["Kutters"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(rightRoughness < SMALLVALUE)
							{							
								string conduitLabelString		= TextManager.Current["Right bank"] + " " + TextManager.Current["Kutters"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}

							if(channelRoughness < SMALLVALUE)
							{	
								string conduitLabelString		= TextManager.Current["CapitalChannel"]+ " " + TextManager.Current["Kutters"];
								ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
							}
							
							roughnessArray						= new double[]{leftRoughness, channelRoughness, rightRoughness};
							break;					
						case CatalogConduitRoughnessTypeEnum.Irregular:
							roughnessArray						= new double[irregularChannelCount-1];
							IField kuttersNField				= irregularChannelFieldListManager.Field("IrregularChannelCollection_KuttersN");
							IDictionary kuttersNDic				= kuttersNField.GetValues();
							for(int i = 0; i < irregularChannelCount-1; i++)
								roughnessArray[i]				= (double)kuttersNDic[i];
							break;
					}					
					break;
				default:
					break;
			}
			// Builds the segment index arrays for the roughness type, and for Constant also the
			// single roughness value.
			switch(roughnessTypeEnum)
			{
				case CatalogConduitRoughnessTypeEnum.Constant:
				{
					switch(hmFrictionMethod)
					{
						case HmFrictionMethodEnum.Mannings:
							IUnitizedField manningsNConstantField	= (IUnitizedField)CatalogConduitManager.SupportElementField("ConstantRoughnessType_ManningsN");
							// Each constant branch yields a one-element array; a friction method
							// outside the four leaves roughnessArray null.
							roughnessArray					= new double[]{manningsNConstantField.GetDoubleValue(catalogConduitId)};
							break;
						case HmFrictionMethodEnum.Kutters:
							IUnitizedField kuttersNConstantField = (IUnitizedField)CatalogConduitManager.SupportElementField("ConstantRoughnessType_KuttersN");
							roughnessArray					= new double[]{kuttersNConstantField.GetDoubleValue(catalogConduitId)};
							break;
						case HmFrictionMethodEnum.HazenWilliams:
							IUnitizedField hazenWilliamsField	= (IUnitizedField)CatalogConduitManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC");
							roughnessArray					= new double[]{hazenWilliamsField.GetDoubleValue(catalogConduitId)};
							break;
						case HmFrictionMethodEnum.DarcyWeisbach:
							IUnitizedField darcyWeisbachEConstantField	= (IUnitizedField)CatalogConduitManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
							roughnessArray					= new double[]{darcyWeisbachEConstantField.GetDoubleValue(catalogConduitId)};

							break;
					}
											
					// A constant roughness is one segment from station index 0 to index 1; the new
					// start array holds its default 0.
					indexForStartPoints				= new double[1];
					indexForEndPoints				= new double[]{1};
					break;
				}
				case CatalogConduitRoughnessTypeEnum.BankChannel:
					// When the friction method matched none of the four cases above, the bank
					// roughness falls back to the Manning's values.
					if (roughnessArray == null)
						roughnessArray				= new double[]{leftBankManningsNField.GetDoubleValue(catalogConduitId), 
																   channelManningsNField.GetDoubleValue(catalogConduitId), 
																   rightBankManningsNField.GetDoubleValue(catalogConduitId)};
					IUnitizedField leftBankStationField	= (IUnitizedField)CatalogConduitManager.SupportElementField("IrregularChannelType_LeftBankStation");
					double leftBankStation				= leftBankStationField.GetDoubleValue(catalogConduitId);
					IUnitizedField rightBankStationField= (IUnitizedField)CatalogConduitManager.SupportElementField("IrregularChannelType_RightBankStation");
					double rightBankStation				= rightBankStationField.GetDoubleValue(catalogConduitId);
					// Bank stations are matched to station indices; a negative index or both banks
					// on the same index raises an error, but the arrays are still built with those
					// indices.
					int leftBankStationIndex			= GetStationIndex(irregularChannelStations, leftBankStation);
					int rightBankStationIndex			= GetStationIndex(irregularChannelStations, rightBankStation);
					if ((leftBankStationIndex < 0) || (rightBankStationIndex < 0) || 
						(leftBankStationIndex == rightBankStationIndex))
						ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId, "BankChannelRoughnessNotProperlyDefined", string.Empty, new object[]{TextManager.Current["Conduit"], LabelField.GetValue(catalogConduitId)}, isValidating,new Unit[] {Unit.None,Unit.None}, new string[]{string.Empty,string.Empty} );
                    
                    // Three segments run from the first station to the left bank, from the left
                    // bank to the right bank and from the right bank to the last station; with 6
                    // stations and bank indices 1 and 4 the starts are {0, 1, 4} and the ends {1,
                    // 4, 5}.
                    indexForStartPoints					= new double[]{0, leftBankStationIndex, rightBankStationIndex};
					indexForEndPoints					= new double[]{leftBankStationIndex, rightBankStationIndex, irregularChannelStations.Length-1};
					break;
				
				case CatalogConduitRoughnessTypeEnum.Irregular:				
					// One segment per adjacent station pair, counted from the station dictionary:
					// 4 stations give starts {0, 1, 2} and ends {1, 2, 3}.
					indexForStartPoints					= new double[irregularChannelStationDic.Count-1];
					indexForEndPoints					= new double[irregularChannelStationDic.Count-1];
					
					for(count = 0; count < indexForStartPoints.Length; count++)
					{
						indexForStartPoints[count]		= count;
						indexForEndPoints[count]		= count+1;
					}
					break;				
			}

			// Only per-segment roughness is scanned. NaN needs its own test because any comparison
			// with NaN is false, so NaN < SMALLVALUE would not catch it; one bad entry is enough
			// to raise a single notification.
			bool isRoughnessArrayMisintiated			= false;
			if(roughnessTypeEnum == CatalogConduitRoughnessTypeEnum.Irregular)
			{
				for(int i =0; i < roughnessArray.Length; i++)
				{
					double thisRoughness				= roughnessArray[i];
					if(thisRoughness < SMALLVALUE)
						isRoughnessArrayMisintiated		= true;
					if (!isRoughnessArrayMisintiated)
						if (double.IsNaN(thisRoughness))
							isRoughnessArrayMisintiated = true;
				}
			}
			
			if (isRoughnessArrayMisintiated)
			{
				
				// The label names the station-elevation table and the friction method; any method
				// other than the first three is labelled as Kutter's.
				string conduitLabelString				= TextManager.Current["StationElevation"]; 

				
				switch(hmFrictionMethod)
				{
					case HmFrictionMethodEnum.Mannings:
						conduitLabelString = conduitLabelString + "-" + TextManager.Current["Mannings"] + " " + TextManager.Current["table"] + " " + TextManager.Current["Mannings"];
						break;
					case HmFrictionMethodEnum.HazenWilliams:
						conduitLabelString = conduitLabelString + "-" + TextManager.Current["HazenWilliams"] + " " + TextManager.Current["table"] + " " + TextManager.Current["HazenWilliams"];
						break;
					case HmFrictionMethodEnum.DarcyWeisbach:
						conduitLabelString = conduitLabelString + "-" + TextManager.Current["DarcyWeisbach"] + " " + TextManager.Current["table"] + " " + TextManager.Current["DarcyWeisbach"];
						break;
					default:
						conduitLabelString = conduitLabelString + "-" + TextManager.Current["Kutters"] + " " + TextManager.Current["table"] + " " + TextManager.Current["Kutters"];
						break;
				}
				
				// Reported through the conduit validator under the catalog conduit id, once per
				// call in which a bad entry is found.
				ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabelString, isValidating);
			}
			#endregion

			// The section receives the adjusted stations, the elevations, the roughness array and
			// the segment index arrays, with the shared Pavlovskii instance as the last argument.
			IrregularSection irregularSection				= new IrregularSection(irregularChannelStations, irregularChannelElevations, 
																				   roughnessArray, indexForStartPoints, indexForEndPoints, 
																				   Pavlovskii.Instance);

			return irregularSection;
		}

		#region Private Methods

		/// <summary>
		/// Gets an object dic whose key is the catalog conduit id and value is the corresponding field value.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		private IHmIDToObjectDictionary GetObjectValues(string fieldName)
		{
			// Returns every value of the named catalog field at once, keyed by id; no working unit
			// is set, so values come in the field's current unit.
			IField @field								= CatalogConduitManager.SupportElementField(fieldName);
			return (IHmIDToObjectDictionary)@field.GetValues();
		}

		/// <summary>
		/// Gets an double dic whose key is the catalog conduit id and value is the corresponding field value.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="workingUnit">The unit used in reading and writing.</param>
		private IHmIDToDoubleDictionary GetDoubleValues(string fieldName, UnitConversionManager.UnitIndex workingUnit)
		{
			// The working unit is set only on unitized fields, so unitless fields are read as they
			// are; the result must be a double dictionary or the cast throws.
			IField @field								= CatalogConduitManager.SupportElementField(fieldName);
			if(@field is IUnitizedField)
				((IUnitizedField)@field).WorkingUnitIndex= workingUnit;

			return (IHmIDToDoubleDictionary)@field.GetValues();			
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="IConduitValidation"/>.
		/// </summary>
		/// <returns></returns>
		public virtual IConduitValidation ConduitValidater
		{
			// Created on first use from the active scenario, the engine's validation notification
			// list and ModelingElementManager, then reused for every conduit-level notification in
			// this class.
			get
			{
				if(m_conduitValidater == null)
				{
					m_conduitValidater = new Syrofen.Calculations.StormSewer.Validation.ConduitValidation(EngineInput.ActiveScenario, 
						EngineDataReader.ValidationUserNotifications, ModelingElementManager);
				}
				return m_conduitValidater;
			}
		}

		/// <summary>
		/// Each double dictionary here is loaded through GetDoubleValues on first access with a
		/// fixed working unit and then reused on every later access.
		/// </summary>
		private IHmIDToDoubleDictionary CatalogConduitDiameter
		{
			get
			{
				if(m_dblDiameter == null)
					m_dblDiameter						= GetDoubleValues("CatalogConduitDiameter", UnitConversionManager.UnitIndex.Feet);

				return m_dblDiameter;
			}
		}
		
		/// <summary>
		/// Supplies the rise of trapezoidal catalog conduits in feet, shared by all their classes.
		/// </summary>
		private IHmIDToDoubleDictionary CatalogConduitRise
		{
			get
			{
				if(m_dblRise == null)
					m_dblRise							= GetDoubleValues("CatalogConduitRise", UnitConversionManager.UnitIndex.Feet);
			
				return m_dblRise;
			}
		}

		public IHmIDToDoubleDictionary CatalogConduitSpan
		{
			get
			{
				if(m_dblSpan == null)
					m_dblSpan							= GetDoubleValues("CatalogConduitSpan", UnitConversionManager.UnitIndex.Feet);

				return m_dblSpan;
			}
		}
		
		/// <summary>
		/// The exponent is dimensionless, hence UnitIndex.None; PowerChannel sections read it by
		/// catalog conduit id.
		/// </summary>
		public IHmIDToDoubleDictionary PowerFunctionExponentN
		{
			get
			{
				if(m_PowerFunctionExponentN == null)
					m_PowerFunctionExponentN			= GetDoubleValues("PowerChannelType_PowerExponenet", UnitConversionManager.UnitIndex.None);
				
				return m_PowerFunctionExponentN;
			}
		}

		public IHmIDToDoubleDictionary RectRoundBottomRadius
		{
			get
			{
				if(m_RectRoundBottomRadius == null)
					m_RectRoundBottomRadius				= GetDoubleValues("RectRoundChannelType_RectBottomRadius", UnitConversionManager.UnitIndex.Feet);
				
				return m_RectRoundBottomRadius;
			}
		}

		public IHmIDToDoubleDictionary RectTriangleHeight
		{
			get
			{
				if(m_RectTriangleHeight == null)
					m_RectTriangleHeight				= GetDoubleValues("RectTriangleChannelType_RectTriangleTriangleHeight", UnitConversionManager.UnitIndex.Feet);
				
				return m_RectTriangleHeight;
			}
		}

		public IHmIDToDoubleDictionary TrapezoidalBottomWidth
		{
			get
			{
				if(m_dblBottomWidth == null)
					m_dblBottomWidth					= GetDoubleValues("TrapezoidalChannelType_BottomWidth", UnitConversionManager.UnitIndex.Feet);
				
				return m_dblBottomWidth;
			}
		}

		/// <summary>
		/// Side slopes in this dictionary and the next are read as horizontal per vertical.
		/// </summary>
		public IHmIDToDoubleDictionary TrapezoidalRightSlope
		{
			get
			{
				if(m_dblRightSlope == null)
					m_dblRightSlope						= GetDoubleValues("TrapezoidalChannelType_RightSideSlope", UnitConversionManager.UnitIndex.HorizontalPerVertical);
				
				return m_dblRightSlope;
			}
		}

		public IHmIDToDoubleDictionary TrapezoidalLeftSlope
		{
			get
			{
				if(m_dblLeftSlope == null)
					m_dblLeftSlope						= GetDoubleValues("TrapezoidalChannelType_LeftSideSlope", UnitConversionManager.UnitIndex.HorizontalPerVertical);
				
				return m_dblLeftSlope;
			}
		}

		/// <summary>
		/// Pipe-arch area is read in square feet, the same unit the class-row full area is set to.
		/// </summary>
		public IHmIDToDoubleDictionary ArchFullArea
		{
			get
			{
				if(m_dblArchFullArea == null)
					m_dblArchFullArea					= GetDoubleValues("PipeArchType_FullArea", UnitConversionManager.UnitIndex.SquareFeet);
				
				return m_dblArchFullArea;
			}
		}

		public IHmIDToDoubleDictionary ArchBottomRadius
		{
			get
			{
				if(m_dblArchBottomRadius == null)
					m_dblArchBottomRadius				= GetDoubleValues("PipeArchType_BottomRadius", UnitConversionManager.UnitIndex.Feet);
				
				return m_dblArchBottomRadius;
			}
		}
		
		public IHmIDToDoubleDictionary ArchCornerRadius
		{
			get
			{
				if(m_dblArchCornerRadius == null)
					m_dblArchCornerRadius				= GetDoubleValues("PipeArchType_CornerRadius", UnitConversionManager.UnitIndex.Feet);
				
				return m_dblArchCornerRadius;
			}
		}
		
		public IHmIDToDoubleDictionary ArchTopRadius
		{
			get
			{
				if(m_dblArchTopRadius == null)
					m_dblArchTopRadius					= GetDoubleValues("PipeArchType_TopRadius", UnitConversionManager.UnitIndex.Feet);
				
				return m_dblArchTopRadius;
			}
		}

		public IHmIDToDoubleDictionary ArchBottomDistance
		{
			get
			{
				if(m_dblArchBottomDistance == null)
					m_dblArchBottomDistance				= GetDoubleValues("PipeArchType_BottomDistance", UnitConversionManager.UnitIndex.Feet);
				
				return m_dblArchBottomDistance;
			}
		}

		#endregion Properties		
		
		#region Public Methods
		/// <summary>
		/// Detemines whether the catalog contains the catalog conduit specified by the ID.
		/// </summary>
		/// <param name="catalogConduitId">The catalog conduit Id.</param>
		/// <returns>Whether catalog contains the catalog conduit.</returns>
		public bool ContainsCatalogConduit(int catalogConduitId)
		{
			// Existence is decided by the catalog manager alone, not by the cached dictionaries.
			if(CatalogConduitManager.Exists(catalogConduitId))
				return true;
			return false;
		}

		/// <summary>
		/// Sets whether it is the read during validation.
		/// </summary>
		/// <param name="isValidating"></param>
		public void SetIsValidating(bool isValidating)
		{
			// The stored flag is forwarded as the last argument of every notification call this
			// reader makes afterwards, including those inside ReadConduitIrregularChannelData.
			m_isValidating = isValidating;
		}

		#endregion Public Methods
		
		#region private Methods

		/// <summary>
		/// Gets the index of station.
		/// </summary>
		/// <param name="stations">The stations array.</param>
		/// <param name="station">The station.</param>
		/// <returns></returns>
		private int GetStationIndex(double[] stations, double station)
		{
			for(int i = 0; i < stations.Length; i++)
			{
				if (System.Math.Abs(stations[i] - station) < SMALLVALUE)
					return i;

				if(station > stations[i])
					return i;

				if (station < stations[0])
					return -1;

				if (station > stations[stations.Length-1])
					return -1;
			}
			return 0;
		}

		/// <summary>
		/// Gets the catalog conduit label.
		/// </summary>
		/// <param name="catalogConduitId">The catalog conduit id.</param>
		private string GetCatalogConduitLabel(int catalogConduitId)
		{
			return null;
		}

		/// <summary>
		/// Validates if the value is zero or a negative.
		/// </summary>
		/// <param name="catalogConduitId">The catalog conduit id.</param>
		/// <param name="fieldNameKey">The field name key.</param>
		/// <param name="fieldValue">The field value.</param>
		private void ValidateValueGreateThanZero(int catalogConduitId, string fieldNameKey, double fieldValue)
		{
			// Follows the same once-per-catalog-conduit rule as the inline checks: nothing is
			// reported once the id has been marked validated.
			if (fieldValue < SMALLVALUE && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
			{
				// In catalog conduit %%%, xx %% cannot be 0 or negative.
				string fieldName					= TextManager.Current[fieldNameKey];
				string conduitNotificationLabel		= GetCatalogConduitLabel(catalogConduitId);
				string conduitLabel					= fieldName + conduitNotificationLabel;
				CatalogConduitValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
			}
		}

		/// <summary>
		/// Validates if the value is negative.
		/// </summary>
		/// <param name="catalogConduitId">The catalog conduit id.</param>
		/// <param name="fieldNameKey">The field name key.</param>
		/// <param name="fieldValue">The field value.</param>
		private void ValidateValueNonNegative(int catalogConduitId, string fieldNameKey, double fieldValue)
		{
			// Only values below -SMALLVALUE are reported, so zero passes.
			if ( fieldValue < -SMALLVALUE && !ValidatedCatalogConduitMap.Contains(catalogConduitId))
			{
				string fieldName					= TextManager.Current[fieldNameKey];
				// In catalog conduit %%%, xx %% cannot be negative.
				string conduitNotificationLabel		= GetCatalogConduitLabel(catalogConduitId);
				string conduitLabel					= fieldName + conduitNotificationLabel;

				CatalogConduitValidation.CreateValueNegativeNotification(NotificationLevel.Error, catalogConduitId, conduitLabel, m_isValidating);
			}
		}

		/// <summary>
		/// Gets the conduit shape type for the specified catalog conduit shape.
		/// </summary>
		/// <param name="catalogConduitShape">The catalog conduit shape.</param>
		private ConduitShapeEnum GetConduitShapeIypeFromCatalogConduitShape(CatalogConduitShapeEnum catalogConduitShape)
		{
			// Mirrors the shape switch in GetCatalogConduitSection so the solver shape is known
			// before any class-row data is read; catenary pipe and trapezoidal both map to the
			// trapezoidal type, and V maps to the triangular type.
			switch(catalogConduitShape)
			{
				case CatalogConduitShapeEnum.BasketHandlePipe:
					return ConduitShapeEnum.BasketHandleConduitType;
				case CatalogConduitShapeEnum.CatenaryPipe:
					return ConduitShapeEnum.TrapezoidalConduitType;
				case CatalogConduitShapeEnum.Box:
					return ConduitShapeEnum.BoxConduitType;
				case CatalogConduitShapeEnum.CatenaryArchTableBased:
					return ConduitShapeEnum.CatenaryConduitType;
				case CatalogConduitShapeEnum.CircularPipe:	// the value 139's schema stores for a circular class
				case CatalogConduitShapeEnum.Circular:
					return ConduitShapeEnum.CircularConduitType;
				case CatalogConduitShapeEnum.Egg:
					return ConduitShapeEnum.EggConduitType;
				case CatalogConduitShapeEnum.Elliptical:
					return ConduitShapeEnum.EllipseConduitType;
				case CatalogConduitShapeEnum.Gothic:
					return ConduitShapeEnum.GothicConduitType;
				case CatalogConduitShapeEnum.Horseshoe:
					return ConduitShapeEnum.HorseshoeConduitType;
				case CatalogConduitShapeEnum.Irregular:
					return ConduitShapeEnum.IrregularClosedSectionType;
				case CatalogConduitShapeEnum.IrregularChannel:
					return ConduitShapeEnum.IrregularChannel;
				case CatalogConduitShapeEnum.ModBasketHandle:
					return ConduitShapeEnum.ModBasketHandleConduitType;
				case CatalogConduitShapeEnum.ParabolicChannel:
					return ConduitShapeEnum.ParabolicChannelType;
				case CatalogConduitShapeEnum.PipeArch:
					return ConduitShapeEnum.PipeArchConduitType;
				case CatalogConduitShapeEnum.PowerChannel:
					return ConduitShapeEnum.PowerChannelType;
				case CatalogConduitShapeEnum.RectangularRoundBottom:
					return ConduitShapeEnum.RectRoundChannelType;
				case CatalogConduitShapeEnum.RectangularTriangularBottom:
					return ConduitShapeEnum.RectTriangleChannelType;
				case CatalogConduitShapeEnum.SemiCircular:
					return ConduitShapeEnum.SemiCircularConduitType;
				case CatalogConduitShapeEnum.SemiEllipticalPipe:
					return ConduitShapeEnum.SemiEllipseConduitType;
				case CatalogConduitShapeEnum.Trapezoidal:
					return ConduitShapeEnum.TrapezoidalConduitType;
				case CatalogConduitShapeEnum.V:
					return ConduitShapeEnum.TriangularChannelType;
				default:
					// Any unlisted catalog shape maps to Undefined; the section reader reports
					// such shapes separately in its default case.
					return ConduitShapeEnum.Undefined;
			}
		}
		#endregion

		#region Private Properties
		private ISupportElementManager CatalogConduitManager
		{
			get
			{
				// Resolved once from the domain data set and cached. All catalog field lookups in
				// this class go through this manager (the catalog conduit type, which also holds the
				// elements of the older catalog pipe type).
				if ( m_catalogConduitManager == null )
					m_catalogConduitManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
				return m_catalogConduitManager;
			}
		}
	
		/// <summary>
		/// This private validator is built with the catalog manager and serves the shared span,
		/// rise and friction checks, while the public CatalogConduitValidater is a separate object
		/// used by the per-shape checks.
		/// </summary>
		private CatalogConduitValidation CatalogConduitValidation
		{
			get
			{
				if ( m_catalogConduitValidation == null )
					m_catalogConduitValidation	= new CatalogConduitValidation(EngineInput.ActiveScenario, CatalogConduitManager, EngineDataReader.ValidationUserNotifications);
				return m_catalogConduitValidation;
			}
		}

		/// <summary>
		/// Shape and material dictionaries are loaded whole on first use and indexed by catalog
		/// conduit id in GetCatalogConduitSection.
		/// </summary>
		private IDictionary CatalogConduitShapeDic
		{
			get
			{
				if(m_catalogConduitShapeDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduitShape");
					m_catalogConduitShapeDic	= @field.GetValues();
				}

				return m_catalogConduitShapeDic;
			}
		}

		private IDictionary CatalogConduitMaterialDic
		{
			get
			{
				if(m_catalogConduitMaterialDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduit_Material");
					m_catalogConduitMaterialDic	= @field.GetValues();
				}

				return m_catalogConduitMaterialDic;
			}
		}

		/// <summary>
		/// These IDictionary caches set the field's working unit before GetValues, so values arrive
		/// in feet, square feet or foot per foot; the cast to IUnitizedField requires each such
		/// field to be unitized.
		/// </summary>
		private IDictionary CatalogConduitDiameterDic
		{
			get
			{
				if(m_catalogConduitDiameterDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduitDiameter");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catalogConduitDiameterDic = @field.GetValues();
				}

				return m_catalogConduitDiameterDic;
			}
		}

		private IDictionary CatalogConduitRiseDic
		{
			get
			{
				if(m_catalogConduitRiseDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduitRise");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catalogConduitRiseDic		= @field.GetValues();
				}

				return m_catalogConduitRiseDic;
			}
		}

		private IDictionary CatalogConduitSpanDic
		{
			get
			{
				if(m_catalogConduitSpanDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduitSpan");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_catalogConduitSpanDic		= @field.GetValues();
				}

				return m_catalogConduitSpanDic;
			}
		}

		private IDictionary TrapezoidalBottomWidthDic
		{
			get
			{
				if(m_trapezoidalBottomWidthDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("TrapezoidalChannelType_BottomWidth");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_trapezoidalBottomWidthDic	= @field.GetValues();
				}

				return m_trapezoidalBottomWidthDic;
			}
		}

		private IDictionary TrapezoidalRightSlopeDic
		{
			get
			{
				if(m_trapezoidalRightSlopeDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("TrapezoidalChannelType_RightSideSlope");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_trapezoidalRightSlopeDic	= @field.GetValues();
				}

				return m_trapezoidalRightSlopeDic;
			}
		}

		private IDictionary TrapezoidalLeftSlopeDic
		{
			get
			{
				if(m_trapezoidalLeftSlopeDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("TrapezoidalChannelType_LeftSideSlope");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					m_trapezoidalLeftSlopeDic	= @field.GetValues();
				}

				return m_trapezoidalLeftSlopeDic;
			}
		}

		private IDictionary ArchFullAreaDic
		{
			get
			{
				if(m_archFullAreaDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("PipeArchType_FullArea");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;
					m_archFullAreaDic			= @field.GetValues();
				}

				return m_archFullAreaDic;
			}
		}

		private IDictionary ArchBottomRadiusDic
		{
			get
			{
				if(m_archBottomRadiusDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("PipeArchType_BottomRadius");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_archBottomRadiusDic		= @field.GetValues();
				}

				return m_archBottomRadiusDic;
			}
		}

		private IDictionary ArchConerRadiusDic
		{
			get
			{
				if(m_archConerRadiusDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("PipeArchType_CornerRadius");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_archConerRadiusDic		= @field.GetValues();
				}

				return m_archConerRadiusDic;
			}
		}

		private IDictionary ArchTopRadiusDic
		{
			get
			{
				if(m_topRadiusDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("PipeArchType_TopRadius");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_topRadiusDic				= @field.GetValues();
				}

				return m_topRadiusDic;
			}
		}

		private IDictionary ArchBottomDistanceDic
		{
			get
			{
				if(m_bottomDistanceDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("PipeArchType_BottomDistance");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_bottomDistanceDic			= @field.GetValues();
				}

				return m_bottomDistanceDic;
			}
		}

		private IDictionary CatalogConduitRoughnessTypeDic
		{
			get
			{
				if(m_catalogConduitRoughnessTypeDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
					m_catalogConduitRoughnessTypeDic	= @field.GetValues();
				}

				return m_catalogConduitRoughnessTypeDic;
			}
		}

		/// <summary>
		/// The constant-roughness dictionaries supply an irregular channel's single friction value
		/// in GetCatalogConduitSection; of the four, only the Darcy-Weisbach one sets a working
		/// unit, feet.
		/// </summary>
		private IDictionary ManningsNDic
		{
			get
			{
				if(m_manningsNDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("ConstantRoughnessType_ManningsN");
					m_manningsNDic				= @field.GetValues();
				}

				return m_manningsNDic;
			}
		}

		private IDictionary KuttersNDic
		{
			get
			{
				if(m_kuttersNDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("ConstantRoughnessType_KuttersN");
					m_kuttersNDic				= @field.GetValues();
				}

				return m_kuttersNDic;
			}
		}

		private IDictionary DarcyWeisbachEDic
		{
			get
			{
				if(m_darcyWeisbachEDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					m_darcyWeisbachEDic			= @field.GetValues();
				}

				return m_darcyWeisbachEDic;
			}
		}

		private IDictionary HazenWilliamsCDic
		{
			get
			{
				if(m_hazenWilliamsCDic == null)
				{
					IField @field				= CatalogConduitManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC");
					m_hazenWilliamsCDic			= @field.GetValues();
				}

				return m_hazenWilliamsCDic;
			}
		}

		/// <summary>
		/// The label field comes from the modeling-element side of the catalog manager and is read
		/// per id to build notification text.
		/// </summary>
		private IField CatalogConduitLabelField
		{
			get
			{
				if(m_catalogLabelField == null)
					m_catalogLabelField			= CatalogConduitManager.ModelingElementField("Label");
				return m_catalogLabelField;
			}
		}

		/// <summary>
		/// A Hashtable keyed by catalog conduit id whose entries are only ever set to true; only
		/// the presence of a key is checked.
		/// </summary>
		private IDictionary ValidatedCatalogConduitMap
		{
			get
			{
				if(m_validatedCatalogConduitMap == null)
					m_validatedCatalogConduitMap	= new Hashtable();

				return m_validatedCatalogConduitMap;
			}
		}

		/// <summary>
		/// Created on first use and used by the per-shape checks for diameter, pipe-arch geometry
		/// and trapezoidal bottom width and slopes, which are not limited by
		/// ValidatedCatalogConduitMap.
		/// </summary>
		public ICatalogConduitValidation CatalogConduitValidater
		{
			get
			{
				if(m_validationCatalogConduit == null)
					m_validationCatalogConduit      = new Syrofen.Calculations.StormSewer.Validation.CatalogConduitValidation(EngineInput.ActiveScenario,
						           EngineDataReader.ValidationUserNotifications, ModelingElementManager);
				return m_validationCatalogConduit;
			}
		}

		/// <summary>
		/// False until SetIsValidating is called; passed into every notification so the validators
		/// know whether this read happens during validation.
		/// </summary>
		private bool m_isValidating						= false;
		/// <summary>
		/// Backing fields for the lazy properties above; each stays null until its property is
		/// first read and is never reset afterwards.
		/// </summary>
		private ISupportElementManager m_catalogConduitManager;
		private CatalogConduitValidation m_catalogConduitValidation;
		private IDictionary m_catalogConduitShapeDic;
		private IDictionary m_catalogConduitMaterialDic;
		private IDictionary m_catalogConduitDiameterDic;
		private IDictionary m_catalogConduitRiseDic;
		private IDictionary m_catalogConduitSpanDic;
		private IDictionary m_trapezoidalBottomWidthDic;
		private IDictionary m_trapezoidalRightSlopeDic;
		private IDictionary m_trapezoidalLeftSlopeDic;
		private IDictionary m_archFullAreaDic;
		private IDictionary m_archBottomRadiusDic;
		private IDictionary m_archConerRadiusDic;
		private IDictionary m_topRadiusDic;
		private IDictionary m_bottomDistanceDic;
		private IDictionary m_catalogConduitRoughnessTypeDic;
		private IDictionary m_manningsNDic;
		private IDictionary m_kuttersNDic;
		private IDictionary m_darcyWeisbachEDic;
		private IDictionary m_hazenWilliamsCDic;
		private IField  m_catalogLabelField;
		private IDictionary m_validatedCatalogConduitMap;
		private ICatalogConduitValidation m_validationCatalogConduit;

		private IConduitValidation m_conduitValidater;

		/// <summary>
		/// Backing fields for the double-dictionary properties, filled on first access through
		/// GetDoubleValues.
		/// </summary>
		private IHmIDToDoubleDictionary m_dblDiameter;
		private IHmIDToDoubleDictionary m_dblRise;
		private IHmIDToDoubleDictionary m_dblSpan;
		private IHmIDToDoubleDictionary m_PowerFunctionExponentN;
		private IHmIDToDoubleDictionary m_RectRoundBottomRadius;
		private IHmIDToDoubleDictionary m_RectTriangleHeight;
		private IHmIDToDoubleDictionary m_dblBottomWidth;
		private IHmIDToDoubleDictionary m_dblRightSlope;
		private IHmIDToDoubleDictionary m_dblLeftSlope;
		private IHmIDToDoubleDictionary m_dblArchFullArea;
		private IHmIDToDoubleDictionary m_dblArchBottomRadius;
		private IHmIDToDoubleDictionary m_dblArchCornerRadius;
		private IHmIDToDoubleDictionary m_dblArchTopRadius;
		private IHmIDToDoubleDictionary m_dblArchBottomDistance;

		#endregion Private Properties

		#region Constants
		/// <summary>
		/// The minimum number of items in Station Elevation Table.
		/// </summary>
		private const int MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE	= 3;

		/// <summary>
		/// The minimum number of items in Rating Curve Table.
		/// </summary>
		private const int MINIMUMNUMBEROFITEMSINRATINGCURVE				= 2;

		#endregion Constants
		
		#region Not-Implemented Methods
		
		
		/// <summary>
		/// Not implemented.
		/// </summary>
		public Syrofen.Domain.IModelingElementManager ModelingElementManager
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Not impeletemented.
		/// </summary>
		/// <param name="isValidating"></param>
		/// <returns></returns>
		public IHmIDToObjectDictionary Load(bool isValidating)
		{
			return null;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns></returns>
		public System.Collections.IDictionary HmiGeometryMap
		{
			get
			{
				return null;
			}
		}

		#endregion
		#region Public IDisposable Pattern - For unmanaged resources cleanup only

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion IDisposable Pattern
	}
	#endregion
}
