/*
 * Reports whether the current project's domain schema contains certain optional fields or result
 * record types. Each Supports property asks the schema through DomainDataSet the first time it is
 * read. It then stores the answer in its own nullable field and returns that stored value on every
 * later read. The only shared state is the project manager passed to the constructor. Once a
 * property has a value, nothing in the class clears it, so answers never refresh for the life of
 * the object.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Domain
{
	public class DomainEditorModelFieldsSupported
	{
    /// <summary>
    /// IDs handed to AlternativeType and DomainElementType below; changing one points the matching
    /// Supports properties at a different type's schema.
    /// </summary>
    private const int DesignAlternativeTypeID = 41;
    private const int PhysicalAlternativeTypeID = 4;
    private const int JunctionElementTypeID = 12;

    private IProjectManager m_ProjectManager;
    /// <summary>
    /// Each nullable field is a one-shot cache: null until its property is first read, then holding
    /// the schema answer for the rest of this object's life.
    /// </summary>
    private bool? m_SupportsDesignFields;
    private bool? m_SupportsDiversionFields;
    private bool? m_SupportsHEC22Results;
    private bool? m_SupportsProfileFields;
    private bool? m_SupportsSubnetworkResults;
    private bool? m_SupportsPipeBendFields;
    private bool? m_SupportsPollutantFields;
    private bool? m_SupportsWetWellStation;

    public DomainEditorModelFieldsSupported(IProjectManager projectManager)
    {
      m_ProjectManager = projectManager;
    }

    /// <summary>
    /// True if Design_DesignStartInvert Field Exists in the design alternative
    /// </summary>
    public bool SupportsDesignFields
    {
      get
      {
        if (!m_SupportsDesignFields.HasValue)
        {   
          // Example: if the design alternative type has no Design_DesignStartInvert field, the
          // first read stores false, and every later read returns that false without touching the
          // project.
          m_SupportsDesignFields = DomainDataSet.DomainDataSetType().AlternativeType(DesignAlternativeTypeID).FieldTypeExists("Design_DesignStartInvert");
        }

        return m_SupportsDesignFields.Value;
      }
    }

    /// <summary>
    /// True if Physical_IsDivertedLink Field Exists in the physical alternative
    /// </summary>
    public bool SupportsDiversionFields
    {
      get
      {
        if (!m_SupportsDiversionFields.HasValue)
        {
          m_SupportsDiversionFields = DomainDataSet.DomainDataSetType().AlternativeType(PhysicalAlternativeTypeID).FieldTypeExists("Physical_IsDivertedLink");
        }

        return m_SupportsDiversionFields.Value;
      }
    }

    /// <summary>
    /// True if the GVFHec22PipeResults result record type exists
    /// </summary>
    public bool SupportsHEC22Results
    {
      get
      {
        if (!m_SupportsHEC22Results.HasValue)
        {
          // Result record checks look up a record type by name on the data set type itself rather
          // than on an alternative type.
          m_SupportsHEC22Results = DomainDataSet.DomainDataSetType().ResultRecordTypeExists("GVFHec22PipeResults");
        }

        return m_SupportsHEC22Results.Value;
      }
    }

    /// <summary>
    /// True if the GVFConduitResults result record type exists
    /// </summary>
    public bool SupportsProfileFields
    {
      get
      {
        if (!m_SupportsProfileFields.HasValue)
        {
          m_SupportsProfileFields = DomainDataSet.DomainDataSetType().ResultRecordTypeExists("GVFConduitResults");
        }

        return m_SupportsProfileFields.Value;
      }
    }

    /// <summary>
    /// True if the GVFSubnetworkResults result record type exists
    /// </summary>
    public bool SupportsSubnetworkResults
    {
      get
      {
        if (!m_SupportsSubnetworkResults.HasValue)
        {
          m_SupportsSubnetworkResults = DomainDataSet.DomainDataSetType().ResultRecordTypeExists("GVFSubnetworkResults");
        }

        return m_SupportsSubnetworkResults.Value;
      }
    }

	  /// <summary>
    /// True if Physical_HasUserDefinedBendAngle Field Exists in the physical alternative
	  /// </summary>
	  public bool SupportsPipeBendFields
	  {
		  get
		  {
        if (!m_SupportsPipeBendFields.HasValue)
        {
          m_SupportsPipeBendFields = DomainDataSet.DomainDataSetType().AlternativeType(PhysicalAlternativeTypeID).FieldTypeExists("Physical_HasUserDefinedBendAngle");
        }

        return m_SupportsPipeBendFields.Value;
		  }
	  }

    /// <summary>
    /// True if WetWell_Station Field Exists in JunctionType
    /// </summary>
    public bool SupportsWetWellStation
    {
      get
      {
        if (!m_SupportsWetWellStation.HasValue)
        {
          // Unlike the other field checks, this one queries a domain element type rather than an
          // alternative type.
          m_SupportsWetWellStation = DomainDataSet.DomainDataSetType().DomainElementType(JunctionElementTypeID).FieldTypeExists("WetWell_Station");
        }

        return m_SupportsWetWellStation.Value;
      }
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public bool SupportsPollutantFields
    {
      get
      {
        if (!m_SupportsPollutantFields.HasValue)
        {
          // No schema lookup happens here; the property answers false on every read.
          m_SupportsPollutantFields = false;
        }

        return m_SupportsPollutantFields.Value;
      }
    }

    /// <summary>
    /// Reads the current project on each call. The explicit cast throws InvalidCastException if
    /// that project is not an IDomainProject, so a domain project must be open the first time each
    /// Supports property is read.
    /// </summary>
    private Syrofen.Domain.IDomainDataSet DomainDataSet
    {
      get { return ((IDomainProject)m_ProjectManager.CurrentProject).DomainDataSet; }
    }


	}
}
