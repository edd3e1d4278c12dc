using System;
using System.Globalization;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.DTM;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM
{
	/// <summary>
	/// The project's terrain model settings (DTMSettingElement rows, one of them active) and the
	/// catchment delineation and gutter cross-section search settings they are used with; stored
	/// with the project's settings file. Lengths are in feet and angles in radians, as the editor
	/// models (CatchmentDelineationSettingEditorModel, DTMDeriveGutterCrossSectionBatchRunEditorModel)
	/// define them; the defaults are theirs.
	/// </summary>
	public class DTMSettingElementManager : ObjectListManagerBase, IStorageElement
	{
		#region Private members

		private int m_intID;
		private IProjectApplicationModel m_applicationModel;
		private FieldCollection m_fields;

		#endregion

		#region Construction

		/// <summary>
		/// The storage id starts at 100010 and is exposed through Id.
		/// </summary>
		public DTMSettingElementManager(IApplicationModel applicationModel)
		{
			m_intID = 100010;
			m_applicationModel = applicationModel as IProjectApplicationModel;
			ResetToDefault();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Changes the storage id reported by Id to 51 (as the other settings-file managers).
		/// </summary>
		public void ResetID()
		{
			m_intID = 51;
		}

		/// <summary>
		/// Puts the catchment delineation and gutter search settings back to their defaults; the
		/// terrain model rows are kept.
		/// </summary>
		public void ResetToDefault()
		{
			SearchStep = 1.5;
			AngleStep = 0.15;
			DistanceDifferenceToStopSearch = 0.05;
			CatchmentDelineationMinimumLowPointDepth = 0.05;
			BendAngleToReduceStep = 0.2;
			MaxPerpendicularDistanceInSimplifyBoundary = 0.1;
			RunBoundarySimplify = true;
			GapTolerance = 0.05;
			MinimumLowPointDepth = 0.0;
			MinimumGutterSectionSpace = 15;
			GutterDepth = 3;
			BankSearchDistance = 40;
			InletInPathTolerance = 2;
		}

		/// <summary>
		/// The active terrain model, or null when none is.
		/// </summary>
		public DTMSettingElement GetActiveDTM()
		{
			foreach (DTMSettingElement element in Elements())
			{
				if (element.IsActive)
					return element;
			}
			return null;
		}

		/// <summary>
		/// Makes the given terrain model the only active one.
		/// </summary>
		public void SetActiveDTM(DTMSettingElement activeElement)
		{
			foreach (DTMSettingElement element in Elements())
			{
				element.IsActive = (element == activeElement);
			}
		}

		/// <summary>
		/// The search steps, tolerances and depths must be positive (the low point depth and the
		/// gap tolerance may be zero); the message names the first one that is not.
		/// </summary>
		public bool ValidatingCatchmentDelineationSettingData(out string errorMessage)
		{
			errorMessage = string.Empty;
			if (SearchStep <= 0.0)
				errorMessage = TextManager.Current["SearchStep"];
			else if (AngleStep <= 0.0)
				errorMessage = TextManager.Current["AngleStep"];
			else if (DistanceDifferenceToStopSearch <= 0.0)
				errorMessage = TextManager.Current["DistanceDifferenceToStopSearch"];
			else if (BendAngleToReduceStep <= 0.0)
				errorMessage = TextManager.Current["BendAngleToReduceStep"];
			else if (MaxPerpendicularDistanceInSimplifyBoundary <= 0.0)
				errorMessage = TextManager.Current["MaxPerpendicularDistanceInSimplifyBoundary"];
			else if (CatchmentDelineationMinimumLowPointDepth < 0.0)
				errorMessage = TextManager.Current["CatchmentDelineationMinimumLowPointDepth"];
			else if (GapTolerance < 0.0)
				errorMessage = TextManager.Current["GapTolerance"];
			else
				return true;

			errorMessage = string.Format(TextManager.Current["ValueMustBeGreaterThanZero"], errorMessage);
			return false;
		}

		public override FieldCollection SupportedFields()
		{
			if (m_fields == null)
				m_fields = new FieldCollection();
			return m_fields;
		}

		#endregion

		#region Public properties

		public bool RunCatchmentDelineation { get; set; }
		public double SearchStep { get; set; }
		public double AngleStep { get; set; }
		public double DistanceDifferenceToStopSearch { get; set; }
		public double CatchmentDelineationMinimumLowPointDepth { get; set; }
		public double BendAngleToReduceStep { get; set; }
		public double MaxPerpendicularDistanceInSimplifyBoundary { get; set; }
		public bool RunBoundarySimplify { get; set; }
		public double GapTolerance { get; set; }
		public double MinimumLowPointDepth { get; set; }
		public double MinimumGutterSectionSpace { get; set; }
		public double GutterDepth { get; set; }
		public double BankSearchDistance { get; set; }
		public double InletInPathTolerance { get; set; }

		/// <summary>
		/// The id of the contour line set that draws the scalable mesh's boundary: one below the
		/// terrain model ids (from 2000) and the downstream trace path ids (from 4000), so it draws
		/// apart from them.
		/// </summary>
		public int ScalableMeshBoundaryLineId
		{
			get { return 1999; }
		}

		/// <summary>
		/// The scalable mesh the 2D mesh generator reads its terrain from.
		/// </summary>
		public ScalableMeshDataSource ScalableMeshDataSource { get; set; } = new ScalableMeshDataSource();

		public override Type ElementType
		{
			get { return typeof(DTMSettingElement); }
		}

		#endregion

		#region IStorageElement

		public int Id
		{
			get { return m_intID; }
		}

		public bool LazyRead
		{
			get { return false; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "DTMSettingElementManager"; }
		}

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("RunCatchmentDelineation", RunCatchmentDelineation);
			stream.WriteAttribute("SearchStep", SearchStep);
			stream.WriteAttribute("AngleStep", AngleStep);
			stream.WriteAttribute("DistanceDifferenceToStopSearch", DistanceDifferenceToStopSearch);
			stream.WriteAttribute("CatchmentDelineationMinimumLowPointDepth", CatchmentDelineationMinimumLowPointDepth);
			stream.WriteAttribute("BendAngleToReduceStep", BendAngleToReduceStep);
			stream.WriteAttribute("MaxPerpendicularDistanceInSimplifyBoundary", MaxPerpendicularDistanceInSimplifyBoundary);
			stream.WriteAttribute("RunBoundarySimplify", RunBoundarySimplify);
			stream.WriteAttribute("GapTolerance", GapTolerance);
			stream.WriteAttribute("MinimumLowPointDepth", MinimumLowPointDepth);
			stream.WriteAttribute("MinimumGutterSectionSpace", MinimumGutterSectionSpace);
			stream.WriteAttribute("GutterDepth", GutterDepth);
			stream.WriteAttribute("BankSearchDistance", BankSearchDistance);
			stream.WriteAttribute("InletInPathTolerance", InletInPathTolerance);

			// Count goes first so Read knows how many child nodes to walk.
			stream.WriteAttribute("Count", Count);
			for (int index = 0; index < Count; index++)
			{
				stream.WriteStartElement("Element." + index.ToString(CultureInfo.InvariantCulture));
				((DTMSettingElement)Elements()[index]).Write(astream);
				stream.WriteEndElement();
			}
		}

		/// <summary>
		/// Each setting falls back to its default (ResetToDefault) when absent; each stored terrain model is read
		/// into a new row.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			ResetToDefault();
			RunCatchmentDelineation = stream.ReadBooleanAttribute("RunCatchmentDelineation", false);
			SearchStep = stream.ReadDoubleAttribute("SearchStep", SearchStep);
			AngleStep = stream.ReadDoubleAttribute("AngleStep", AngleStep);
			DistanceDifferenceToStopSearch = stream.ReadDoubleAttribute("DistanceDifferenceToStopSearch", DistanceDifferenceToStopSearch);
			CatchmentDelineationMinimumLowPointDepth = stream.ReadDoubleAttribute("CatchmentDelineationMinimumLowPointDepth", CatchmentDelineationMinimumLowPointDepth);
			BendAngleToReduceStep = stream.ReadDoubleAttribute("BendAngleToReduceStep", BendAngleToReduceStep);
			MaxPerpendicularDistanceInSimplifyBoundary = stream.ReadDoubleAttribute("MaxPerpendicularDistanceInSimplifyBoundary", MaxPerpendicularDistanceInSimplifyBoundary);
			RunBoundarySimplify = stream.ReadBooleanAttribute("RunBoundarySimplify", RunBoundarySimplify);
			GapTolerance = stream.ReadDoubleAttribute("GapTolerance", GapTolerance);
			MinimumLowPointDepth = stream.ReadDoubleAttribute("MinimumLowPointDepth", MinimumLowPointDepth);
			MinimumGutterSectionSpace = stream.ReadDoubleAttribute("MinimumGutterSectionSpace", MinimumGutterSectionSpace);
			GutterDepth = stream.ReadDoubleAttribute("GutterDepth", GutterDepth);
			BankSearchDistance = stream.ReadDoubleAttribute("BankSearchDistance", BankSearchDistance);
			InletInPathTolerance = stream.ReadDoubleAttribute("InletInPathTolerance", InletInPathTolerance);

			int count = stream.ReadIntAttribute("Count", 0);
			for (int index = 0; index < count; ++index)
			{
				DTMSettingElement element = (DTMSettingElement)Add(new object[0]);
				if (stream.NextContentNode())
				{
					element.Read(astream, aiVersion);
				}
			}
		}

		public void PostRead()
		{
		}

		#endregion

		#region Protected overrides

		protected override object NewElement(object[] aarrayArgs)
		{
			return new DTMSettingElement(m_applicationModel);
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}

		#endregion
	}
}
