using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Steema.TeeChart.Styles;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
	/// <summary>
	/// A base class to load the numerous ProfileComponent objects used to draw a Profile Structure
	/// </summary>
	public abstract class ProfileComponentAdapter
	{
		#region Constructors

		public ProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, IDomainElement adomainElement, IDomainProject aproject,
			double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, 
			Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, 
			Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
		{
			m_DomainProject = aproject;
			m_ProfileSettingsElement = aprofileSettingsElement;
			DomainElement = adomainElement;
			ProfileComponent = new ProfileComponent(aleftStation, astationUnit, astationDecimalDigits,
				aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits,
				aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
			PreviousElementID = apreviousElementId;
			NextElementID = anextElementId;
			ElementIDToStationDataMap = elementIdToStationDataMap;

			// Called last, after the element, project, neighbour IDs and station map are set,
			// because derived initialisers read them. This virtual call runs before any derived
			// constructor body, so derived fields set there are not yet available.
			InitializeProfileComponent();
		}

		public ProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject aproject, 
			double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, 
			Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits,
			Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : this(aprofileSettingsElement, (IDomainElement)aproject.DomainDataSet.DomainElementManager(
			aproject.DomainDataSet.DomainElementTypeID(domainElementId)).Element(domainElementId), aproject,
			aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit,
			aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, 
			aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{
		}

		#endregion

		#region Public Routines

		/// <summary>
		/// Apply ALL profile points to the profile structure - top line, ground line, bottom line and annotation
		/// </summary>
		/// <param name="aprofileSettings">Profile Settings used to draw the profile structure</param>
		public void ApplyStructurePoints(ProfileSettingsElement aprofileSettings)
		{
			// The order decides which series each point lands in only through the settings passed
			// in. Each line goes to its own chart series, so a reorder changes nothing within a
			// series.
			ApplyTopLinePoints(aprofileSettings.StructureTopLine);
			ApplyGroundLinePoints(aprofileSettings.GroundLine);
			ApplyBottomLinePoints(aprofileSettings.StructureBottomLine);
			ApplyAnnotationPoints(aprofileSettings.Annotation);
		}

		/// <summary>
		/// Gets ALL profile points for the profile structure - top line, ground line, bottom line and annotation
		/// </summary>
		/// <param name="topLinePoints">Profile points for the top line</param>
		/// <param name="groundLinePoints">Profile points for the ground line</param>
		/// <param name="bottomLinePoints">Profile points for the bottom line</param>
		/// <param name="annotationPoint">Profile point for the annotation</param>
		/// <param name="annotationLabel">Label for the annotation</param>
		/// <param name="tapLinePoints">Profile points for the tap lines used to connect main and lateral sewers</param>
		public void GetStructurePoints(out GeometryPoint[] topLinePoints, out GeometryPoint[] groundLinePoints, 
			out GeometryPoint[] bottomLinePoints, out GeometryPoint annotationPoint, out string annotationLabel,
			out GeometryPoint[] tapLinePoints)
		{
			GetTopLinePoints(out topLinePoints);
			GetGroundLinePoints(out groundLinePoints);
			GetBottomLinePoints(out bottomLinePoints);
			GetAnnotationPointAndLabel(out annotationPoint, out annotationLabel);
			GetTapLinePoints(out tapLinePoints);
		}

		/// <summary>
		/// Applies the graph points for the RENDATIA
		/// </summary>
		/// <param name="areaPoints">Profile points used for drawing the RENDATIA area</param>
		/// <param name="linePoints">Profile points used for drawing the RENDATIA line</param>
		/// <param name="rendatiaArea">TeeChart Area object used for drawing the RENDATIA</param>
		/// <param name="rendatiaLine">TeeChart Line object used for drawing the RENDATIA</param>
		public virtual void ApplyRendatiaPoints(GeometryPoint[] areaPoints, GeometryPoint[] linePoints, 
			ref Area rendatiaArea, ref Line rendatiaLine)
		{
			// Points are added in array order, and the chart draws them in that order, so callers
			// must pass them already arranged along the profile.
			for (int iPoint = 0; iPoint < areaPoints.Length; iPoint++)
			{
				rendatiaArea.Add(areaPoints[iPoint].X, areaPoints[iPoint].Y);
			}

			for (int iPoint = 0; iPoint < linePoints.Length; iPoint++)
			{
				rendatiaLine.Add(linePoints[iPoint].X, linePoints[iPoint].Y);
			}
		}

		/// <summary>
		/// Applies the graph points for the EGL
		/// </summary>
		/// <param name="linePoints">Profile points used for drawing the EGL line</param>
		/// <param name="eglLine">TeeChart Line object used for drawing the EGL</param>
		public virtual void ApplyEglPoints(GeometryPoint[] linePoints, ref Line eglLine)
		{
			for (int iPoint = 0; iPoint < linePoints.Length; iPoint++)
			{
				eglLine.Add(linePoints[iPoint].X, linePoints[iPoint].Y);
			}
		}

		/// <summary>
		/// Overload to keep data from being sorted in individual Component Adapters
		/// </summary>
		/// <param name="atime"></param>
		/// <param name="adaptersAreLeftToRight"></param>
		/// <param name="areaPointCollection"></param>
		/// <param name="linePointCollection"></param>
		public virtual void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
		{
			// The direction flag is ignored here; derived adapters that care about orientation
			// override this overload.
			ApplyRendatiaPointsAtTime(atime, areaPointCollection, linePointCollection);
		}

		/// <summary>
		/// Overload to keep data from being sorted in individual Component Adapters
		/// </summary>
		/// <param name="atime"></param>
		/// <param name="adaptersAreLeftToRight"></param>
		/// <param name="pointCollection"></param>
		public virtual void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight, ref GeometryPointCollection pointCollection)
		{
			ApplyEglPointsAtTime(atime, ref pointCollection);
		}

		/// <summary>
		/// Checks if the adapter is a drop tap (special type of lateral connection)
		/// </summary>
		/// <returns>True if the tap is a drop tap, false if not</returns>
		public virtual bool IsDropTap()
		{
			return false;
		}

		/// <summary>
		/// Gets the ID of the lateral attached to the component adapter element, if there is one
		/// </summary>
		/// <returns>The ID of the attached lateral element</returns>
		public virtual int GetAttachedLateralId()
		{
			return 0;
		}

		/// <summary>
		/// Returns the value of a Unitized Field in the proper unit specified by the Unit Index
		/// </summary>
		/// <param name="aunitizedField">Unitized Field to retrieve the value from</param>
		/// <param name="adomainElementId">ID of the domain element that the unitized field belongs to</param>
		/// <param name="aprofileUnitType">Unit type of the field</param>
		/// <returns>Value of the Unitized Field</returns>
		public virtual double GetUnitizedFieldValue(IUnitizedField aunitizedField, int adomainElementId, 
			ProfileUnitType aprofileUnitType)
        {
			double fieldValue = 0;

			switch (aprofileUnitType)
			{
				case ProfileUnitType.Station:
					// Setting WorkingUnitIndex on the shared field changes the unit for every
					// later read of that field, not only this one. A type outside the listed cases
					// leaves the field's previous unit in place.
					aunitizedField.WorkingUnitIndex = StationUnitIndex;
					break;
				case ProfileUnitType.Elevation:
					aunitizedField.WorkingUnitIndex = ElevationUnitIndex;
					break;
				case ProfileUnitType.Discharge:
					aunitizedField.WorkingUnitIndex = DischargeUnitIndex;
					break;
				case ProfileUnitType.Slope:
					aunitizedField.WorkingUnitIndex = SlopeUnitIndex;
					break;
				case ProfileUnitType.Rise:
					aunitizedField.WorkingUnitIndex = RiseUnitIndex;
					break;
			}

			fieldValue = aunitizedField.GetDoubleValue(adomainElementId);

			return fieldValue;
        }

		#endregion

		#region Profile Point Calculation

		/// <summary>
		/// Returns the center of the structure
		/// </summary>
		/// <returns></returns>
		public abstract double GetCenterOfStructure();

		#region Area/Line/Annotation Point Addition - Virtual

		/// <summary>
		/// Applies the groundline points to the supplied chart area
		/// </summary>
		/// <param name="aArea">TeeChart Area to add the points to</param>
		protected virtual void ApplyGroundLinePoints(Area aArea)
		{
			GeometryPoint[] points;
			GetGroundLinePoints(out points);

			// The ground line is the only one checked for null, so an override of
			// GetGroundLinePoints may return null to draw no ground. The top and bottom lines must
			// always return an array.
			if (points != null)
			{
				for (int iPoint = 0; iPoint < points.Length; iPoint++)
				{
					aArea.Add(points[iPoint].X, points[iPoint].Y);
				}
			}
		}

		/// <summary>
		/// Gets an array of points defining the ground line
		/// </summary>
		/// <param name="points">Points for the ground line</param>
		protected virtual void GetGroundLinePoints(out GeometryPoint[] points)
		{
			points = new GeometryPoint[2];
			points[0] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftGroundElevation);
			points[1] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightGroundElevation);
		}

		/// <summary>
		/// Applies the top line points to the supplied chart area
		/// </summary>
		/// <param name="aArea">TeeChart Area to add the points to</param>
		protected virtual void ApplyTopLinePoints(Area aArea)
		{
			GeometryPoint[] points;
			GetTopLinePoints(out points);
			
			for (int iPoint = 0; iPoint < points.Length; iPoint++)
			{
				aArea.Add(points[iPoint].X, points[iPoint].Y);
			}
		}

		/// <summary>
		/// Gets an array of points defining the top line
		/// </summary>
		/// <param name="points">Points for the top line</param>
		protected virtual void GetTopLinePoints(out GeometryPoint[] points)
		{
			points = new GeometryPoint[2];
			points[0] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftTopElevation);
			points[1] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightTopElevation);
		}

		/// <summary>
		/// Applies the bottom line points to the supplied chart area
		/// </summary>
		/// <param name="aArea">TeeChart Area to add the points to</param>
		protected virtual void ApplyBottomLinePoints(Area aArea)
		{
			GeometryPoint[] points;
			GetBottomLinePoints(out points);
			
			for (int iPoint = 0; iPoint < points.Length; iPoint++)
			{
				aArea.Add(points[iPoint].X, points[iPoint].Y);
			}
		}

		/// <summary>
		/// Gets an array of points defining the bottom line
		/// </summary>
		/// <param name="points">Points for the bottom line</param>
		protected virtual void GetBottomLinePoints(out GeometryPoint[] points)
		{
			points = new GeometryPoint[2];
			points[0] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftInvert);
			points[1] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightInvert);
		}

		/// <summary>
		/// Gets an array of points defining the tap lines that connect a lateral to a main
		/// </summary>
		/// <param name="points">Points for the common edges of the structures</param>
		protected virtual void GetTapLinePoints(out GeometryPoint[] points)
		{
			// Traces the outline clockwise: top left, top right, bottom right, bottom left, so the
			// four points close into the structure's rectangle.
			points = new GeometryPoint[4];
			points[0] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftTopElevation);
			points[1] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightTopElevation);
			points[2] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightInvert);
			points[3] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftInvert);
		}

		/// <summary>
		/// Applies the annotation points to the supplied chart area
		/// </summary>
		/// <param name="aline">TeeChart Line to add the annotation point to</param>
		protected virtual void ApplyAnnotationPoints(Line aline)
		{
			GeometryPoint point;
			string label;

			GetAnnotationPointAndLabel(out point, out label);
			// The label is assigned to the point just added, so nothing may add to this line
			// between these two steps.
			aline.Add(point.X, point.Y);

			aline.Labels[aline.Count - 1] = label;
		}

		/// <summary>
		/// Gets the annotation point and label
		/// </summary>
		/// <param name="point">Point for the annotation</param>
		/// <param name="label">Label for the annotation</param>
		protected virtual void GetAnnotationPointAndLabel(out GeometryPoint point, out string label)
		{
			double horizontalCenter = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;
			double length = ProfileComponent.Length;
			// A zero-length structure would divide by zero below; using 1 keeps the slope finite
			// and equal to the elevation drop.
			if (length == 0)
			{
				length = 1;
			}
			double localSlope = (ProfileComponent.LeftTopElevation - ProfileComponent.RightTopElevation) / length;
			// This works out to the midpoint of the two top elevations. For example, a left top
			// of 10 and a right top of 6 over length 4 give a slope of 1 and 10 - 2 = 8.
			double averageElevation = ProfileComponent.LeftTopElevation - localSlope * length / 2;

			point = new GeometryPoint(horizontalCenter, averageElevation);

			label = AnnotationString();
		}

		/// <summary>
		/// The string that will appear on the Annotation label
		/// </summary>
		/// <returns></returns>
		protected virtual string AnnotationString()
		{
			// The element label, its type label and its ID fill the text template in that order.
			// The ID is formatted invariantly so it reads the same in every locale.
			string annotationString = TextManager.Current["hfwfstp.ProfileComponentAnnotationStringDomainElementLabelTypeID", new string[] { 
				DomainElement.Label, DomainElement.DomainElementType().Label, DomainElement.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) }];

			return annotationString;
		}

		#endregion

		#endregion

		#region Domain Element Field Data Retrieval

		/// <summary>
		/// Returns the value of an IField with any UnitizedFields rounded to the Decimal Precision specified in
		/// the DecimalPrecision property. This does not handle any special case, so IFields with a DataType of
		/// other than IDataType.kfDouble need to be tested for value types before being called from one of the
		/// derived components.
		/// </summary>
		/// <param name="aunitizedField">Unitized Field to round numbers for</param>
		/// <returns>Rounded value of the unitized field</returns>
		protected double RoundField(IUnitizedField aunitizedField, int adomainElementId, int decimalDigits)
		{
			double originalValue = 0;
			// The field value is unboxed straight to double, so a field that holds another type
			// throws InvalidCastException here.
			originalValue = (double)(Object)aunitizedField.GetValue(adomainElementId);

			double precisionFraction;
			double roundedFraction;
			// The % operator on doubles returns the remainder after diving by 1,
			// effectively leaving only the decimal part
			precisionFraction = originalValue % 1;
			roundedFraction = originalValue - precisionFraction;
			precisionFraction = Math.Round(precisionFraction, decimalDigits);
			originalValue = roundedFraction + precisionFraction;

			return originalValue;
		}

		protected double RoundValue(double number, int decimalDigits)
		{
			return Math.Round(number, decimalDigits);
		}

		/// <summary>
		/// Pads with zeros to exactly decimalDigits places. For example, 2 digits give the format
		/// "0.00", so 3.1 prints as "3.10". Zero or negative digits give "0" and no decimals. Uses
		/// the current culture's decimal separator.
		/// </summary>
		protected string RoundValueToString(double number, int decimalDigits)
		{
			double roundedValue = RoundValue(number, decimalDigits);
			string formatString = "0";
			if (decimalDigits >= 1)
			{
				formatString += ".0";
				for (int iDigits = 2; iDigits <= decimalDigits; iDigits++)
				{
					formatString += "0";
				}
			}
			return roundedValue.ToString(formatString);
		}

		#endregion

		#region Public Helper Routines

		/// <summary>
		/// Returns a collection that contains the values of a Unitized Field in the proper 
		/// unit specified by the unit index
		/// </summary>
		/// <param name="aunitizedField">Unitized Field to retrieve the values from</param>
		/// <param name="aprofileUnitType">Unit type of the field</param>
		/// <returns>Hashtable of mapped domain element ids and values for the Unitized Field</returns>
		protected IDictionary GetUnitizedFieldValues(IUnitizedField aunitizedField, ProfileUnitType aprofileUnitType)
		{
			// Elevation, Discharge, Slope and Rise each get their own unit; any other type is
			// read in station units.
			if (aprofileUnitType == ProfileUnitType.Elevation)
			{
				aunitizedField.WorkingUnitIndex = ElevationUnitIndex;
			}
			else if (aprofileUnitType == ProfileUnitType.Discharge)
			{
				aunitizedField.WorkingUnitIndex = DischargeUnitIndex;
			}
			else if (aprofileUnitType == ProfileUnitType.Slope)
			{
				aunitizedField.WorkingUnitIndex = SlopeUnitIndex;
			}
			else if (aprofileUnitType == ProfileUnitType.Rise)
			{
				aunitizedField.WorkingUnitIndex = RiseUnitIndex;
			}
			else
			{
				aunitizedField.WorkingUnitIndex = StationUnitIndex;
			}

			return aunitizedField.GetValues();
		}

		/// <summary>
		/// Returns an IField for a requested result
		/// </summary>
		/// <param name="aname">Name of the result to retrieve</param>
		/// <param name="aresultRecordTypeName">The name of the Record Type associated with the results</param>
		/// <returns>The retrieved Field</returns>
		protected IField GetResultField(string aname, string aresultRecordTypeName)
		{
			return ((IDomainElementManager)DomainElement.Manager).ResultField(aname, aresultRecordTypeName);
		}

		protected bool IsActive(int elementId)
		{
			// Reads the active topology flag for the given element. The cast assumes the field
			// always holds a bool.
			IField activeField = DomainElement.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			bool isActive = (bool)activeField.GetValue(elementId);

			return isActive;
		}

		/// <summary>
		/// Returns the value of a Result Field in the proper unit specified by the unit index
		/// </summary>
		/// <param name="aresultTimeVariantField">Result Field to retrieve the value from</param>
		/// <param name="adomainElementId">ID of the domain element that the unitized field belongs to</param>
		/// <param name="atime">Alternative time for the result</param>
		/// <returns>Value of the Unitized Field</returns>
		protected double GetUnitizedResultFieldValue(IResultTimeVariantField aresultTimeVariantField, int adomainElementId, int atime)
		{
			((IUnitizedField)aresultTimeVariantField).WorkingUnitIndex = ElevationUnitIndex;
			return (double)aresultTimeVariantField.GetValue(adomainElementId, ActiveScenarioID, atime);
		}

		/// <summary>
		/// Returns an array of doubles based on the contents of a Dictionary
		/// </summary>
		/// <param name="adictionary">Dictionary to convert to a double array</param>
		/// <returns>Double array containing the contents of the supplied Dictionary</returns>
		protected double[] DictionaryToDoubleArray(IDictionary adictionary)
		{
			// Values come out in the dictionary's enumeration order, which a Hashtable does not
			// tie to key order. Every value must be a boxed double or the cast throws.
			double[] doubleArray = new double[adictionary.Count];
			IEnumerator enumerator = adictionary.Values.GetEnumerator();
			int valueCount = 0;
			
			while (enumerator.MoveNext())
			{
				doubleArray[valueCount] = (double)enumerator.Current;
				valueCount++;
			}

			return doubleArray;
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Initializes the derived ProfileComponent object
		/// </summary>
		protected abstract void InitializeProfileComponent();

		/// <summary>
		/// Overload to take time-varying results set into consideration when applying graph points for the RENDATIA
		/// </summary>
		/// <param name="atime">Alternative time to use when applying the profile points</param>
		/// <param name="areaPointCollection">Profile points collection used for drawing the RENDATIA area</param>
		/// <param name="linePointCollection">Profile points collection used for drawing the RENDATIA line</param>
		public abstract void ApplyRendatiaPointsAtTime(int atime,
			GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection);

		/// <summary>
		/// Overload to take time-varying results set into consideration when applying graph points for the EGL
		/// </summary>
		/// <param name="atime">Alternative time to use when applying the profile points</param>
		/// <param name="pointCollection">Profile points collection used for drawing the EGL line</param>
		public abstract void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection);

		/// <summary>
		/// Applies MAX RENDATIA points for the Profile Results
		/// </summary>
		/// <param name="aLine">Line to add the data points to</param>
		/// <param name="domainDataSet">Domain data set object</param>
		public abstract void ApplyMaxRendatiaPoints(Line aLine, IDomainDataSet domainDataSet);

		/// <summary>
		/// Applies the graph points for annotation tables
		/// </summary>
		/// <param name="atime">Time to compute the profile annotation tables for</param>
		/// <param name="aline">Line to add the points to</param>
		/// <param name="hasResults">Flag determining if results are currently present</param>
		public abstract void ApplyAnnotationTablePointsAtTime(int atime, Line aline, bool hasResults);
		public abstract void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults);
		public abstract bool HasResults
		{
			get;
		}

		#endregion

		#region Unit Data Storage

		/// <summary>
		/// Identifies the unit type of the field
		/// </summary>
		public enum ProfileUnitType
		{
			Station = 0,
			Elevation = 1,
			Discharge = 2,
			Slope = 3,
			Rise = 4,
			// Kinds 202's storm-sewer profile adapters pass for structure sizes, pond data, lengths and output
			// values: none of the kinds above; a derived adapter converts them or leaves the field's unit.
			Other = 5,
			Physical = 6,
			Length = 7,
			OutputUnit = 8
		}

		/// <summary>
		/// The base unit for each profile component derived from the ProfileComponentAdapter.
		/// </summary>
		public ProfileComponent ProfileComponent
		{
			get
			{
				return m_profileComponent;
			}
			set
			{
				m_profileComponent = value;
			}
		}

		public bool LeftIsUpstream
		{
			// With no settings element attached, the profile defaults to treating left as
			// upstream.
			get { return (ProfileSettingsElement == null) || ProfileSettingsElement.LeftIsUpstream; }
		}

		#endregion

		#region Convenience Routines

		protected ProfileSettingsElement ProfileSettingsElement
		{
			get { return m_ProfileSettingsElement; }
		}

		protected IDomainProject Project
		{
			get { return m_DomainProject; }
		}

		protected UnitConversionManager.UnitIndex StationUnitIndex
		{
			get
			{
				// Zero is used as "not yet looked up", so a unit whose real index is 0 is looked
				// up again on every call. Units are cached after the first lookup, so changing
				// ProfileComponent.StationUnit later has no effect here. The same holds for the
				// four unit index properties below.
				if (m_stationUnitIndex == 0)
				{
					m_stationUnitIndex = UnitConversionManager.Current.UnitIndexFor(ProfileComponent.StationUnit);
				}
				return m_stationUnitIndex;
			}
		}

		protected UnitConversionManager.UnitIndex ElevationUnitIndex
		{
			get
			{
				if (m_elevationUnitIndex == 0)
				{
					m_elevationUnitIndex = UnitConversionManager.Current.UnitIndexFor(ProfileComponent.ElevationUnit);
				}
				return m_elevationUnitIndex;
			}
		}

		protected UnitConversionManager.UnitIndex DischargeUnitIndex
		{
			get
			{
				if (m_dischargeUnitIndex == 0)
				{
					m_dischargeUnitIndex = UnitConversionManager.Current.UnitIndexFor(ProfileComponent.DischargeUnit);
				}
				return m_dischargeUnitIndex;
			}
		}

		protected UnitConversionManager.UnitIndex SlopeUnitIndex
		{
			get
			{
				if (m_slopeUnitIndex == 0)
				{
					m_slopeUnitIndex = UnitConversionManager.Current.UnitIndexFor(ProfileComponent.SlopeUnit);
				}
				return m_slopeUnitIndex;
			}
		}

		protected UnitConversionManager.UnitIndex RiseUnitIndex
		{
			get
			{
				if (m_riseUnitIndex == 0)
				{
					m_riseUnitIndex = UnitConversionManager.Current.UnitIndexFor(ProfileComponent.RiseUnit);
				}
				return m_riseUnitIndex;
			}
		}

		protected IDomainElement DomainElement
		{
			get
			{
				return m_domainElement;
			}
			set
			{
				m_domainElement = value;
			}
		}

		public int DomainElementTypeId
		{
			get
			{
				// Cached on first use with zero meaning not yet looked up; it must be read only
				// after DomainElement is set.
				if (m_DomainElementTypeId == 0)
				{
					m_DomainElementTypeId = Project.DomainDataSet.DomainElementTypeID(DomainElement.Id);
				}
				return m_DomainElementTypeId;
			}
		}

		protected IDomainElementManager DomainElementManager
		{
			get
			{
				if (m_DomainElementManager == null)
				{
					m_DomainElementManager = Project.DomainDataSet.DomainElementManager(DomainElementTypeId);
				}
				return m_DomainElementManager;
			}
		}

		/// <summary>
		/// Read fresh on every call, so it follows changes to the active scenario.
		/// </summary>
		protected int ActiveScenarioID
		{
			get
			{
				return DomainElement.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
			}
		}

		protected int PreviousElementID
		{
			get
			{
				return m_previousElementID;
			}
			set
			{
				m_previousElementID = value;
			}
		}

		protected int NextElementID
		{
			get
			{
				return m_nextElementID;
			}
			set
			{
				m_nextElementID = value;
			}
		}

		protected Dictionary<int, ProfileUserDefinedStationData> ElementIDToStationDataMap
		{
			get
			{
				return m_elementIdToStationDataMap;
			}
			set
			{
				m_elementIdToStationDataMap = value;
			}
		}

		#endregion

		#region Declarations

		private ProfileComponent m_profileComponent;
		private UnitConversionManager.UnitIndex m_stationUnitIndex;
		private UnitConversionManager.UnitIndex m_elevationUnitIndex;
		private UnitConversionManager.UnitIndex m_dischargeUnitIndex;
		private UnitConversionManager.UnitIndex m_slopeUnitIndex;
		private UnitConversionManager.UnitIndex m_riseUnitIndex;
		private IDomainElement m_domainElement;
		private IDomainProject m_DomainProject;
		private int m_previousElementID;
		private int m_nextElementID;
		private ProfileSettingsElement m_ProfileSettingsElement;
		private IDomainElementManager m_DomainElementManager;
		private int m_DomainElementTypeId;
		private Dictionary<int, ProfileUserDefinedStationData> m_elementIdToStationDataMap;

		#endregion
	}
}
