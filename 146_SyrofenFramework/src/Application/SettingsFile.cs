/*
 * Keeps project settings (numeric presentation, project options, compute status and report
 * options) in an XML storage file labelled "Project Settings". The constructor registers each of
 * these with the StorageManager, so reading and writing the file covers all of them. The public
 * accessors return null while the file is closed. Create resets numeric presentation to the
 * default unit system, and options to their defaults, after the store is created.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Application
{
	public class SettingsFile : StorageProjectFileBase
	{
		ProjectOptionsBase m_projectoptionsbase;
		NumericPresentationManager m_numericpresentationmanager = new NumericPresentationManager();
		XmlNumericPresentationManagerStorageElement m_xmlnumericpresentationmanagerstorageelement;
		/// <summary>
		/// Field initializers run before the base constructor, so this file already exists when
		/// StorageProjectFileBase reads StorageFile to build its storage manager.
		/// </summary>
		XmlStorageFileBase m_xmlstoragefilebase = new XmlStorageFileBase( "Project Settings", null );
		ComputeStatusIndicator m_computeindicator;
        ReportOptionsBase m_reportOptions;

		public SettingsFile( ProjectFileProperties apfp, IList ailistNumericFormatter, ReportOptionsBase areportOptions )
			: base( apfp )
		{
			// The presentation element and options must exist before
			// RegisterDefaultStorageElements runs; the element wraps the manager with the given
			// formatters.
			m_xmlnumericpresentationmanagerstorageelement = new XmlNumericPresentationManagerStorageElement( 1, m_numericpresentationmanager, ailistNumericFormatter );
			m_projectoptionsbase = NewProjectOptions();
            m_reportOptions = areportOptions;
			RegisterDefaultStorageElements();
		}

		/// <summary>
		/// Provides exclusive access to the Project's <see cref="NumericPresentationManager"/>.
		/// </summary>
		public NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return ((IsOpen) ? m_numericpresentationmanager : null);
			}
		}

		/// <summary>
		/// Provides exclusive access to the Project's <see cref="IProjectOptions"/>.
		/// </summary>
		public IProjectOptions Options
		{
			get
			{
                return ((IsOpen) ? m_projectoptionsbase : null);
			}
		}

		/// <summary>
		/// Provides exclusive access to the Project's <see cref="ComputeStatusIndicator"/>.
		/// </summary>
		public ComputeStatusIndicator ComputeStatusIndicator
		{
			get
			{
				// The indicator is created if missing but, like the other accessors, returned only
				// while the file is open.
				if (m_computeindicator == null)
				{
					m_computeindicator = NewComputeStatusIndicator();
				}
                return ((IsOpen) ? m_computeindicator : null);
			}
		}

		public override void Create( ProjectProperties app )
		{
			base.Create( app );
			NumericPresentationManagerStorageElement.ResetDefaults( DefaultUnitSystem );
			m_projectoptionsbase.ResetDefaults();
		}

		/// <summary>
		/// Runs from the constructor, so an override here runs before the subclass's own
		/// constructor body.
		/// </summary>
		protected virtual void RegisterDefaultStorageElements()
		{
			StorageManager.Register( m_xmlnumericpresentationmanagerstorageelement );
			StorageManager.Register( m_projectoptionsbase );
			// This indicator is the registered one and is what the ComputeStatusIndicator accessor
			// returns.
			m_computeindicator = NewComputeStatusIndicator();
			StorageManager.Register( m_computeindicator );
            StorageManager.Register(m_reportOptions);
		}

		protected override StorageFileBase StorageFile
		{
			get
			{
				return m_xmlstoragefilebase;
			}
		}

        protected virtual ProjectOptionsBase NewProjectOptions()
        {
            return new ProjectOptionsBase();
        }

        protected virtual ComputeStatusIndicator NewComputeStatusIndicator()
        {
            return new ComputeStatusIndicator();
        }

		XmlNumericPresentationManagerStorageElement NumericPresentationManagerStorageElement
		{
			get
			{
				return m_xmlnumericpresentationmanagerstorageelement;
			}
		}
	}
}
