/*
 * Models one report filter section that owns an ordered list of subsections, indexed both by
 * subsection id and by subsection type. AddSubsection updates the list, the id collection and both
 * maps together, and Subsection and HasSubsection read the type map. Each collection is created on
 * first access, so a new section reports empty collections rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
	public class ReportFilterSection : IReportFilterSection
	{
		private bool m_boolChecked;
		private int m_intID;
		private int m_intParentID;
		private string m_stringNotes;
		private IList<IReportFilterSubsection> m_subsections;
		private string m_stringLabel;
		private IReportFilterSectionManager m_reportFilterManager;
		private HmIDCollection m_elementIds;
		private IDictionary<int, IReportFilterSubsection> m_sectionMap;
		private IDictionary<string, IReportFilterSubsection> m_subsectionMap;
		private bool m_boolExpanded;

		public ReportFilterSection(int id, IModelingElementManager manager)
		{
			m_intID = id;
			// The explicit cast throws InvalidCastException when the manager is not an
			// IReportFilterSectionManager; a null manager is stored as null.
			m_reportFilterManager = (IReportFilterSectionManager) manager;
		}

		public void SetId(int id)
		{
		    UniqueIdentifierLibrary.AddUniqueID(id);
			m_intID = id;
		}

		public ModelingElementCollection Children()
		{
			IModelingElement[] elements = Subsections.ToArray();
			return new ModelingElementCollection(elements);
		}

		public FieldCollection SupportedFields()
		{
			return new FieldCollection();
		}

		public void AddSubsection(int id, int subsectionId, string subsectionType, bool hasGraph)
		{
			// An id of -1 asks UniqueIdentifierLibrary for a new id; any other value is used as
			// given.
			if (id == -1) id = UniqueIdentifierLibrary.NextID();
			var subsection = new ReportFilterSubsection(id, subsectionId, subsectionType, Manager, hasGraph, false);
			ElementIds.Add(id);
			// Dictionary.Add throws ArgumentException on a repeated id or subsection type, so each
			// type can appear only once per section.
			SubsectionMap.Add(id, subsection);
			SubsectionTypeMap.Add(subsectionType, subsection);
			Subsections.Add(subsection);
		}

		public bool HasSubsection(string subsectionType)
		{
			return SubsectionTypeMap.ContainsKey(subsectionType);
		}

		public IReportFilterSubsection Subsection(string subsectionType)
		{
			// Returns null rather than throwing when the type was never added, so callers must
			// test the result or call HasSubsection first.
			if (HasSubsection(subsectionType))
				return SubsectionTypeMap[subsectionType];
			else
				return null;
		}

		public bool Checked
		{
			get { return m_boolChecked; }
			set { m_boolChecked = value; }
		}

		public IList<IReportFilterSubsection> Subsections
		{
			get
			{
				if (m_subsections == null) m_subsections = new List<IReportFilterSubsection>();
					return m_subsections;
			}
		}

		public int Id
		{
			get { return m_intID; }
		}

		public int ParentID
		{
			get { return m_intParentID; }
			set { m_intParentID = value; }
		}

		public string Label
		{
			get { return m_stringLabel; }
			set { m_stringLabel = value; }
		}

		public IModelingElementManager Manager
		{
			get { return m_reportFilterManager; }
		}

		public ModelingElementType ModelingElementType
		{
			get { return ModelingElementType.ReportFilterSection; }
		}

		public string Notes
		{
			get { return m_stringNotes; }
			set { m_stringNotes = value; }
		}

		public SectionNumberType Section
		{
			// Casts the numeric id straight to SectionNumberType with no range check, so the
			// result only makes sense when the id matches an enum value.
			get { return (SectionNumberType)Id; }
		}

		public bool Expanded
		{
			get { return m_boolExpanded; }
			set { m_boolExpanded = value; }
		}

		private HmIDCollection ElementIds
		{
			get
			{
				if (m_elementIds == null) m_elementIds = new HmIDCollection();
				return m_elementIds;
			}
		}

		private IDictionary<int, IReportFilterSubsection> SubsectionMap
		{
			get
			{
				if (m_sectionMap == null) m_sectionMap = new Dictionary<int, IReportFilterSubsection>();
				return m_sectionMap;
			}
		}

		/// <summary>
		/// Keyed by the subsection type string; HasSubsection and Subsection look up subsections
		/// here.
		/// </summary>
		private IDictionary<string, IReportFilterSubsection> SubsectionTypeMap
		{
			get
			{
				if (m_subsectionMap == null) m_subsectionMap = new Dictionary<string, IReportFilterSubsection>();
				return m_subsectionMap;
			}
		}
	}
}
