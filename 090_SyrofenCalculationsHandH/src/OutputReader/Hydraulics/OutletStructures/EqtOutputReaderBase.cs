/*
 * Base for readers that export an outlet's rating curves: for each tailwater elevation, a curve of
 * pond water surface elevation against flow, read from the PondPack engine's composite outlet
 * structure result field. Every read first sets UseOutletStructureRow and
 * OutletStructureTailwaterIndex on the shared result connection, and the value of those settings
 * differs per method. GetEQTData calls GetTWElevations and then writes every curve to a binary
 * file, recording the file name per element so Dispose can delete it. Subclasses supply
 * ValidateElementId, which every public method calls first, and HasResults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures
{
	public abstract class EqtOutputReaderBase : PpkStormSewerOutputReaderBase, IEqtOutputReader
	{
		/// <summary>
		/// Element id to the file last written for it by GetEQTData; created lazily through
		/// FilenameMap and emptied in Dispose.
		/// </summary>
		private IDictionary<int, string> m_fileNameMap;

		/// <summary>
		/// Cached Label field, created on first use by LabelField.
		/// </summary>
		private IField m_fieldLabel;

		private const int UICUTOFF = 100;

		/// <summary>
		/// Throws for ids the subclass's element kind cannot accept; called before any result
		/// access.
		/// </summary>
		protected abstract void ValidateElementId(int aintId);

		public EqtOutputReaderBase(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
		}

		/// <summary>
		/// Deletes every exported file still on disk; deletion errors are swallowed so one locked
		/// file does not stop cleanup of the others or the base Dispose.
		/// </summary>
		public override void Dispose()
		{
			this.m_fieldLabel = null;
			foreach (KeyValuePair<int, string> keyValuePair in this.FilenameMap)
			{
				if (File.Exists(keyValuePair.Value))
				{
					try
					{
						File.Delete(keyValuePair.Value);
					}
					catch
					{
					}
				}
			}
			this.FilenameMap.Clear();
			base.Dispose();
		}

		/// <summary>
		/// Returns true only when at least one curve was written; a read or write failure
		/// propagates after the writer, connection and progress form are closed.
		/// </summary>
		public bool GetEQTData(int aintElementId, string astringFilename, object ownerWindow)
		{
			this.ValidateElementId(aintElementId);
			// Read first: its length decides whether a progress form is shown, and element i
			// supplies the tailwater written for curve i.
			double[] tWElevations = this.GetTWElevations(aintElementId);
			string largeTitle = string.Empty;
			// A negative id selects the overtopping weir title; GetLabel uses the absolute id
			// either way.
			if (aintElementId > 0)
			{
				largeTitle = TextManager.Current["ReadingResultsForElement", new string[]
				{
					this.GetLabel(aintElementId)
				}];
			}
			else
			{
				largeTitle = TextManager.Current["ReadingOvertoppingWeirResultsForElement", new string[]
				{
					this.GetLabel(aintElementId)
				}];
			}
			IProcessInProgress processInProgress = new GenericProcessInProgress("GetEQTData", largeTitle, false);
			EyeCandyProgressForm eyeCandyProgressForm = null;
			// The progress form appears only for more than 100 tailwater elevations and never
			// during test runs.
			if (tWElevations.Length > 100 && !TestUnitPermission.IsTestUnitRunning())
			{
				eyeCandyProgressForm = new EyeCandyProgressForm(processInProgress);
			}
			bool result = false;
			try
			{
				IResultTimeVariantField resultTimeVariantField = base.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
				INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = false;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = -1;
				// Row mode off and tailwater index -1 are set just before this read, unlike
				// GetTWElevations (-2) and GetHeadwaterCount (row mode on, 0), and are not
				// restored afterwards.
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)resultTimeVariantField.GetValue(aintElementId, aintElementId, 45);
				FileStream fileStream = null;
				BinaryWriter binaryWriter = null;
				try
				{
					// An existing file is removed and its map entry dropped; the entry is added
					// again in the finally block once the new file has been written.
					if (File.Exists(astringFilename))
					{
						File.Delete(astringFilename);
						if (this.FilenameMap.ContainsKey(aintElementId))
						{
							this.FilenameMap.Remove(aintElementId);
						}
					}
					fileStream = new FileStream(astringFilename, FileMode.Create, FileAccess.Write, FileShare.None);
					// File layout: two Int32 values (rows in the first curve, then number of
					// curves), then per curve and row three singles: pond elevation in feet, flow
					// in cfs, and that curve's tailwater elevation. Example: 2 curves of 3 rows
					// take 8 + 2 × 3 × 12 = 80 bytes.
					binaryWriter = new BinaryWriter(fileStream, Encoding.ASCII);
					bool flag = false;
					IField field = collectionFieldListManager.Field("OutletStructureRatingCurve");
					processInProgress.ProgressValue = 0;
					for (int i = 0; i < collectionFieldListManager.Count; i++)
					{
						ICollectionFieldListManager collectionFieldListManager2 = (ICollectionFieldListManager)field.GetValue(i);
						// The header is written on the first curve only, so an empty collection
						// produces an empty file and a false result.
						if (!flag)
						{
							binaryWriter.Write(collectionFieldListManager2.Count);
							binaryWriter.Write(collectionFieldListManager.Count);
							flag = true;
						}
						IUnitizedField unitizedField = collectionFieldListManager2.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation") as IUnitizedField;
						IUnitizedField unitizedField2 = collectionFieldListManager2.Field("OutletStructureRatingCurve_Q") as IUnitizedField;
						IUnitizedField unitizedField3 = collectionFieldListManager2.Field("OutletStructureRatingCurve_TailwaterElevation") as IUnitizedField;
						unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						unitizedField2.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
						unitizedField3.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						for (int j = 0; j < collectionFieldListManager2.Count; j++)
						{
							double num = unitizedField.GetDoubleValue(j);
							double num2 = unitizedField2.GetDoubleValue(j);
							// Every row of curve i gets the same tailwater, so tWElevations needs
							// at least as many entries as there are curves.
							double num3 = tWElevations[i];
							binaryWriter.Write((float)num);
							binaryWriter.Write((float)num2);
							binaryWriter.Write((float)num3);
						}
						// Progress is reported after each curve and set to 100 once the loop ends.
						processInProgress.ProgressValue = MathLibrary.ComputePercentage(i, collectionFieldListManager.Count);
					}
					processInProgress.ProgressValue = 100;
					result = (collectionFieldListManager.Count > 0);
				}
				finally
				{
					// Closing the BinaryWriter also closes the FileStream beneath it, releasing
					// the file before the element's result connection is closed.
					if (binaryWriter != null)
					{
						binaryWriter.Close();
					}
					binaryWriter = null;
					fileStream = null;
					this.Close(aintElementId);
					// The file is registered even after a failed write, so Dispose still deletes a
					// partial file.
					if (!this.FilenameMap.ContainsKey(aintElementId))
					{
						this.FilenameMap.Add(aintElementId, astringFilename);
					}
				}
			}
			finally
			{
				// Runs whether or not the export succeeded: closes the progress form, asks
				// FormManager to close all its forms, and disposes the form reference.
				if (eyeCandyProgressForm != null)
				{
					eyeCandyProgressForm.Close();
				}
				FormManager.Current.CloseAll();
				DisposeLibrary.SafeDispose<EyeCandyProgressForm>(ref eyeCandyProgressForm);
			}
			return result;
		}

		/// <summary>
		/// Returns one tailwater elevation in feet per curve, read with row mode off and tailwater
		/// index -2; the element is closed afterwards even on failure, and the connection settings
		/// are left as set here.
		/// </summary>
		public double[] GetTWElevations(int aintId)
		{
			this.ValidateElementId(aintId);
			double[] result;
			try
			{
				IResultTimeVariantField resultTimeVariantField = base.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
				INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = false;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = -2;
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)resultTimeVariantField.GetValue(aintId, aintId, 45);
				double[] array = new double[collectionFieldListManager.Count];
				IUnitizedField unitizedField = collectionFieldListManager.Field("CompositeStructureRatingCurve_TailwaterElevation") as IUnitizedField;
				unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				for (int i = 0; i < collectionFieldListManager.Count; i++)
				{
					array[i] = unitizedField.GetDoubleValue(i);
				}
				result = array;
			}
			finally
			{
				this.Close(aintId);
			}
			return result;
		}

		/// <summary>
		/// Reads with row mode on and tailwater index 0 and returns the row count of the first
		/// curve, the number of headwater points per curve; the element is closed afterwards.
		/// </summary>
		public int GetHeadwaterCount(int elementId)
		{
			this.ValidateElementId(elementId);
			int result;
			try
			{
				IResultTimeVariantField resultTimeVariantField = base.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
				INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = true;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = 0;
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)resultTimeVariantField.GetValue(elementId, elementId, 45);
				IField field = collectionFieldListManager.Field("OutletStructureRatingCurve");
				ICollectionFieldListManager collectionFieldListManager2 = (ICollectionFieldListManager)field.GetValue(0);
				result = collectionFieldListManager2.Count;
			}
			finally
			{
				this.Close(elementId);
			}
			return result;
		}

		/// <summary>
		/// Saves the connection's row mode and tailwater index, switches to row mode with the
		/// requested index, returns the curve at that index, and restores both settings in the
		/// finally block so callers see them unchanged. Unlike the other readers it does not call
		/// Close.
		/// </summary>
		public ICollectionFieldListManager GetRatingCurve(int elementId, int tailwaterIndex)
		{
			this.ValidateElementId(elementId);
			IResultTimeVariantField resultTimeVariantField = base.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
			INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			bool flag = ((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow;
			int num = ((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex;
			ICollectionFieldListManager result;
			try
			{
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = true;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = tailwaterIndex;
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)resultTimeVariantField.GetValue(elementId, elementId, 45);
				IField field = collectionFieldListManager.Field("OutletStructureRatingCurve");
				ICollectionFieldListManager collectionFieldListManager2 = (ICollectionFieldListManager)field.GetValue(tailwaterIndex);
				result = collectionFieldListManager2;
			}
			finally
			{
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = flag;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = num;
			}
			return result;
		}

		/// <summary>
		/// Uses the same save, set and restore of connection settings as GetRatingCurve, but copies
		/// the curve at aintIndex into two parallel arrays: headwater elevations in feet and flows
		/// in cfs, where index i of both comes from the same row. It does not call Close.
		/// </summary>
		public void GetTWCurve(int elementId, int aintIndex, out double[] adoubleHW, out double[] adoubleFlow)
		{
			this.ValidateElementId(elementId);
			IResultTimeVariantField resultTimeVariantField = base.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
			INumericalEngine numericalEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			bool flag = ((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow;
			int num = ((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex;
			try
			{
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = true;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = aintIndex;
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)resultTimeVariantField.GetValue(elementId, elementId, 45);
				IField field = collectionFieldListManager.Field("OutletStructureRatingCurve");
				ICollectionFieldListManager collectionFieldListManager2 = (ICollectionFieldListManager)field.GetValue(aintIndex);
				adoubleHW = new double[collectionFieldListManager2.Count];
				adoubleFlow = new double[collectionFieldListManager2.Count];
				IUnitizedField unitizedField = collectionFieldListManager2.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation") as IUnitizedField;
				unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				IUnitizedField unitizedField2 = collectionFieldListManager2.Field("OutletStructureRatingCurve_Q") as IUnitizedField;
				unitizedField2.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
				for (int i = 0; i < collectionFieldListManager2.Count; i++)
				{
					adoubleHW[i] = unitizedField.GetDoubleValue(i);
					adoubleFlow[i] = unitizedField2.GetDoubleValue(i);
				}
			}
			finally
			{
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).UseOutletStructureRow = flag;
				((Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection)numericalEngine.ResultDataConnection).OutletStructureTailwaterIndex = num;
			}
		}

		private string GetLabel(int aintElementId)
		{
			// Math.Abs maps a signed id such as -7 to element 7, so overtopping weir titles show
			// the element's own label.
			string result = (string)this.LabelField.GetValue(Math.Abs(aintElementId));
			return result;
		}

		/// <summary>
		/// Created on the first request and cached; Dispose clears it, so a later use would fetch
		/// it again.
		/// </summary>
		private IField LabelField
		{
			get
			{
				if (this.m_fieldLabel == null)
				{
					this.m_fieldLabel = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.None, 0);
				}
				return this.m_fieldLabel;
			}
		}

		/// <summary>
		/// Created lazily, so Dispose and GetEQTData can use it without a constructor step.
		/// </summary>
		private IDictionary<int, string> FilenameMap
		{
			get
			{
				if (this.m_fileNameMap == null)
				{
					this.m_fileNameMap = new Dictionary<int, string>();
				}
				return this.m_fileNameMap;
			}
		}
	}
}
