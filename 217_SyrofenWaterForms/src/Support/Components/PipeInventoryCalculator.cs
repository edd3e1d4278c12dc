/*
 * Totals pipe lengths into a table indexed by diameter and material, counting only pipes that the
 * active-topology field marks active. CalculatePipeInventory first loads per-pipe dictionaries of
 * activity, material, diameter in inches and length in meters for whichever pipe element type
 * exists. It then collects the distinct materials, ignoring case and surrounding spaces, and the
 * distinct diameters within 0.001, sorted, and finally adds each active pipe's length into its
 * cell. Row i, column j of PipeLengths belongs to Diameters[i] and Materials[j]. Subclasses can
 * override how the manager, fields and indexes are chosen.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components
{
	public class PipeInventoryCalculator
	{
		private const int IdahoPipeElementType = 69;
		private const int LinkElementType = 14;

		private string m_nullMaterial;
		private double[,] m_pipeLengths;
		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// The two material lists grow in step, so index i in one matches index i in the other.
		/// </summary>
		private ArrayList m_materials;
		private ArrayList m_materialsLowCase;
		private ArrayList m_diameters;
		private ArrayList m_counts;
		private IDictionary m_materialDic;
		private IDictionary m_diameterDic;
		private IDictionary m_lengthDic;
		private IDictionary m_pipeActiveDic;
		/// <summary>
		/// Tolerance in inches, since diameters are loaded in inches, used both to merge near-equal
		/// diameters and to find a diameter's row.
		/// </summary>
		private double SmallValue = 0.001;

		public PipeInventoryCalculator(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			m_materials = new ArrayList();
			m_materialsLowCase = new ArrayList();
			m_diameters = new ArrayList();
			m_counts = new ArrayList();
		}

		/// <summary>
		/// Order matters: initialization builds the distinct lists that fix the table size before
		/// any length is summed. The lists are not cleared between calls, so entries from an
		/// earlier run stay.
		/// </summary>
		public void CalculatePipeInventory()
		{
			InitializeAllDictionaries();
			ComputePipeInventoryLengths();
		}

		public int NumberOfMaterials
		{
			get { return m_materials.Count; }
		}

		public int NumberOfDiameters
		{
			get { return m_diameters.Count; }
		}

		public ArrayList Materials
		{
			get { return m_materials; }
		}

		public ArrayList Diameters
		{
			get { return m_diameters; }
		}

		public double[,] PipeLengths
		{
			get { return m_pipeLengths; }
		}

		public ArrayList Counts
		{
			get { return m_counts; }
		}

		protected virtual IDomainElementManager GetPipeManager()
		{
			// Uses the preferred pipe element type when the data set defines it and falls back to
			// the link type otherwise.
			int lPipeElType = IdahoPipeElementType;
			if (!m_domainDataSet.DomainDataSetType().DomainElementTypeExists(lPipeElType))
			{
				lPipeElType = LinkElementType;
			}
			return m_domainDataSet.DomainElementManager(lPipeElType);
		}

		protected virtual IField GetUnifiedLengthField(IDomainElementManager pipeManager)
		{
			// The length source follows the type chosen by GetPipeManager, each branch reading a
			// result field of a different engine.
			if (pipeManager.DomainElementType().Id == IdahoPipeElementType)
				return m_domainDataSet.FieldManager.ResultField("IdahoPipeLengthResults_PipeUnifiedLength", "EpaNetEngine", "IdahoPipeLengthResults");
			else
				return m_domainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults");
		}

		protected virtual void InitializeMaterialAndDiameterDictionaries(IDomainElementManager pipeManager)
		{
			int iPipeType = pipeManager.DomainElementType().Id;

			// For the preferred type, material and diameter come from the physical alternative
			// record of the active scenario, with the reader converting diameters to inches;
			// otherwise the pressure-pipe fields are read after setting the diameter field's
			// working unit to inches.
			if (iPipeType == IdahoPipeElementType)
			{
			IScenario activeScenario = (IScenario) m_domainDataSet.ScenarioManager.Element(m_domainDataSet.ScenarioManager.ActiveScenarioID);
			IAlternativeManager alternativeManager = m_domainDataSet.AlternativeManager("Physical");
		    IAlternative physicalAlt = (IAlternative) alternativeManager.Element(activeScenario.AlternativeID(alternativeManager.AlternativeType().Id));
		    IAlternativeRecord physicalPipeAlternativeRecord = physicalAlt.AlternativeRecord(iPipeType);

				IAlternativeRecordDataReader alternateRecordDataReader = null;
				alternateRecordDataReader = physicalPipeAlternativeRecord.GetDataReader(new string[] { GetMaterialFieldName(), GetDiameterFieldName() });

				m_materialDic = alternateRecordDataReader.GetValues(GetMaterialFieldName());
				m_diameterDic = alternateRecordDataReader.GetValues(GetDiameterFieldName(), UnitConversionManager.UnitIndex.Inches);
			}
			else
			{
				IField materialField = m_domainDataSet.FieldManager.DomainElementField("Physical_Material", "Physical", "PressurePipe");
				IUnitizedField diameterField = m_domainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter", "Physical", "PressurePipe") as IUnitizedField;
				diameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

				m_materialDic = materialField.GetValues();
				m_diameterDic = diameterField.GetValues();
			}
		}

		protected virtual string GetDiameterFieldName()
		{
			return "Physical_PipeDiameter";
		}

		protected virtual string GetMaterialFieldName()
		{
			return "Physical_PipeMaterial";
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		protected IDictionary MaterialDictionary
		{
			get { return m_materialDic; }
			set { m_materialDic = value; }
		}

		protected IDictionary DiameterDictionary
		{
			get { return m_diameterDic; }
			set { m_diameterDic = value; }
		}

		private void InitializePipeIsActiveDictionary(IDomainElementManager pipeManager)
		{
			IField pipeIsActiveField = pipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			m_pipeActiveDic = pipeIsActiveField.GetValues();
		}

		private void InitializeLengthDictionary(IDomainElementManager pipeManager)
		{
			IField lengthField = GetUnifiedLengthField(pipeManager);

			IUnitizedField unitLengthField = lengthField as IUnitizedField;
			// Lengths are requested in meters, so the PipeLengths totals are in meters.
			unitLengthField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
			m_lengthDic = lengthField.GetValues();
		}

		private void ComputePipeInventoryLengths()
		{
			m_pipeLengths = new double[NumberOfDiameters, NumberOfMaterials];
			IDictionaryEnumerator enumerator = m_materialDic.GetEnumerator();

			while (enumerator.MoveNext())
			{
				int pipeId = (int) enumerator.Key;
				// Inactive pipes are skipped here and in both distinct-value passes, so the table
				// and the lists agree.
				if ((bool) m_pipeActiveDic[pipeId])
				{
					string material = (string) enumerator.Value;
					double diameter = (double) m_diameterDic[pipeId];
					double length = (double) m_lengthDic[pipeId];

					// A diameter of 8.0004 lands in the row of a listed 8.0 since they differ by
					// less than 0.001. NaN matches nothing and gets index 0, which is the row of
					// the 0.0 entry added for NaN diameters when no diameter is negative.
					int diameterIndex = GetDiameterIndex(diameter);
					int materialIndex = GetMaterialIndex(material);
					m_pipeLengths[diameterIndex, materialIndex] += length;
				}
			}

		}

		private void InitializeAllDictionaries()
		{
			IDomainElementManager pipeManager = GetPipeManager();

			InitializePipeIsActiveDictionary(pipeManager);
			InitializeMaterialAndDiameterDictionaries(pipeManager);
			InitializeLengthDictionary(pipeManager);

			GetAllFuzzyUniqueMaterials();
			GetAllFuzzyUniqueDiameters();
		}

		private void GetAllFuzzyUniqueMaterials()
		{
			IDictionaryEnumerator enumerator = m_materialDic.GetEnumerator();

			while (enumerator.MoveNext())
			{
				int id = (int)enumerator.Key;

				if ((bool)m_pipeActiveDic[id])
				{
					string materialName = string.Empty;

					// Null becomes the localized no-name text, and empty or the localized none
					// text becomes the unassigned-material text; GetMaterialIndex applies the same
					// mapping so its lookups find these entries.
					if (enumerator.Value != null)
					{
						materialName = (string)enumerator.Value;
					}
					else
					{
						materialName = NullMaterial;
					}

					if (materialName.Length == 0)
					{
					    materialName = TextManager.Current["UnassignedConduitMaterial"];
					}

					if (materialName == TextManager.Current["hfe.None"])
					{
						materialName = TextManager.Current["UnassignedConduitMaterial"];
					}

					// Example: " PVC " and "pvc" both compare as "pvc", so only the first spelling
					// seen goes into Materials, at the same index as its lowercase key.
					string compareString = materialName.Trim().ToLowerInvariant();

					if (!m_materialsLowCase.Contains(compareString))
					{
						m_materialsLowCase.Add(compareString);
						m_materials.Add(materialName);
					}
				}
			}
		}

		private void GetAllFuzzyUniqueDiameters()
		{
			IDictionaryEnumerator enumerator = m_diameterDic.GetEnumerator();

			// Add all unique diameters to m_diameters
			while (enumerator.MoveNext())
			{
				int id = (int)enumerator.Key;
				if ((bool)m_pipeActiveDic[id])
				{
					double diameter = (double)enumerator.Value;

					//Convert NAN diameters to 0
					if (double.IsNaN(diameter))
					{
						diameter = 0.0;
					}

					if (!(DiameterListContainsValue(diameter)))
					{
						m_diameters.Add(diameter);
					}
				}
			}
			// Diameters end up ascending, while materials keep dictionary enumeration order.
			m_diameters.Sort();
		}

		private bool DiameterListContainsValue(double diameter)
		{
			if (m_diameters.Count == 0)
			{
				return false;
			}

			for (int i = 0; i < m_diameters.Count; i++)
			{
				double value = (double)m_diameters[i];
				// Diameters within 0.001 count as one, so 6.0 and 6.0005 share a row, and the
				// value seen first is the one stored.
				if (Math.Abs(value - diameter) < SmallValue)
				{
					return true;
				}
			}

			return false;
		}

		protected virtual int GetMaterialIndex(string material)
		{
			string compareMaterial = string.Empty;

			if (material == null)
			{
				compareMaterial = NullMaterial;
			}
			else
			{
				compareMaterial = material;
			}

			if (compareMaterial.Length == 0 || compareMaterial == TextManager.Current["hfe.None"])
			{
				compareMaterial = TextManager.Current["UnassignedConduitMaterial"];
			}

			for (int i = 0; i < m_materialsLowCase.Count; i++)
			{
				if (compareMaterial.Trim().ToLowerInvariant().Equals((string)m_materialsLowCase[i]))
				{
					return i;
				}
			}

			// A material with no match falls to column 0, adding its length to the material found
			// first.
			return 0;
		}

		protected virtual int GetDiameterIndex(double diameter)
		{
			for (int unitIndex = 0; unitIndex < m_diameters.Count; unitIndex++)
			{
				double nextDiameter = (double)m_diameters[unitIndex];
				if (Math.Abs(nextDiameter - diameter) < SmallValue)
				{
					return unitIndex;
				}
			}

			return 0;
		}

		private string NullMaterial
		{
			get
			{
				if (m_nullMaterial == null)
				{
				    m_nullMaterial = TextManager.Current["noNameMaterial"];
				}
				return m_nullMaterial;
			}
		}

	}
}
