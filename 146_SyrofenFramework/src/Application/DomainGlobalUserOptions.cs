using System.Linq;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
	#region DomainGlobalUserOptions Class

	/// <summary>
	/// Adds the compact-prompt interval and the scenario animation settings to the report options.
	/// In storage, the interval and its enabled flag are kept as a single integer.
	/// </summary>
	public class DomainGlobalUserOptions : ReportableGlobalUserOptions, IDomainGlobalUserOptions
	{
		#region Construction and Cleanup

		/// <summary>	
		/// Default Constructor - Initialize defaults
		/// </summary>
		public DomainGlobalUserOptions()
		{
			// This runs after the base constructor. The defaults are virtual, so a derived
			// override is used here before that class's own constructor body runs.
			m_intOpensBetweenCompactPrompt = DefaultOpensBetweenCompactPrompt;
			m_boolOpensBetweenCompactPromptEnabled = DefaultOpensBetweenCompactPromptEnabled;
			m_ScenarioAnimationOptions = new ScenarioAnimationOptions();
		}

		#endregion //Construction and Cleanup

		#region Public properties

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets the validater that is used when validating the number of opens
		///  between compacts prompt.
		/// </summary>
		/// <value>
		///  NumericRangeValidater that is used when validating the number of opens 
		///  between compacts prompt.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		public static NumericRangeValidater OpensBetweenCompactPromptValidater
		{
			get
			{
				// The validater accepts values from 1 through 999 and is rebuilt on every access.
				return NumericRangeValidater.MinimumMaximum( 1.0d , 999.0d );
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets or sets the number of opens between compacts prompt.
		/// </summary>
		/// <value>
		///  The number of opens between compacts prompt.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		public int OpensBetweenCompactPrompt
		{
			get
			{
				return m_intOpensBetweenCompactPrompt;
			}
			set
			{
				// Values outside 1 through 999 do not throw. The validater picks the stored value
				// instead, with the current field as the fallback.
				m_intOpensBetweenCompactPrompt = ValidOpensBetweenCompactPrompt( value );
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets or sets a value indicating whether opens the between compacts prompt
		///  is enabled.
		/// </summary>
		/// <value>
		///  true if opens between compacts prompt is enabled; otherwise, false.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		public bool OpensBetweenCompactPromptEnabled
		{
			get
			{
				return m_boolOpensBetweenCompactPromptEnabled;
			}
			set
			{
				m_boolOpensBetweenCompactPromptEnabled = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets a value indicating whether compact should be forced on document
		///  open.  A value of true indicates that compacts should proceed without
		///  prompting the user after a document is opened.
		/// </summary>
		/// <value>
		///  true if compacts should proceed without prompting the user after a 
		///  document is opened; otherwise, false.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		public bool ForceCompactOnOpen
		{
			get
			{
				return m_boolForceCompactOnOpen;
			}
			set
			{
				m_boolForceCompactOnOpen = value;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets or sets the scenario animation options.
		/// </summary>
		/// <value>
		///  The scenario animation options.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		public ScenarioAnimationOptions ScenarioAnimationOptions
		{
			get
			{
				return m_ScenarioAnimationOptions;
			}
			set
			{
				m_ScenarioAnimationOptions = value;
			}
		}

		#endregion Public properties

		#region Read/Write

		public override void Read( IStorageReadStream astream , int aiVersion )
		{
			base.Read( astream , aiVersion );
			IStorageXmlReadStream storageXmlReadStream = ( IStorageXmlReadStream )astream;

			if ( aiVersion > 1 )
			{
				storageXmlReadStream.NextContentNode();
			}

			// The raw value goes straight into the field, bypassing validation, so the -1
			// "disabled" marker can be seen on the next line.
			m_intOpensBetweenCompactPrompt = 
				storageXmlReadStream.ReadIntAttribute( 
				"OpensBetweenCompactPrompt" , DefaultOpensBetweenCompactPrompt );

			// Any stored value other than -1 means enabled; a missing attribute gives the default
			// of 10, which is enabled. For example, a stored 25 gives enabled with 25 opens, and a
			// stored -1 gives disabled.
			OpensBetweenCompactPromptEnabled = 
				( m_intOpensBetweenCompactPrompt == NO_COMPACTS ) ? false : true;

			// When disabled, the count is reset to the default, so a later re-enable starts at 10.
			// When enabled, the value is passed through the setter to bring it into 1 through 999.
			OpensBetweenCompactPrompt = 
				( OpensBetweenCompactPromptEnabled ) ?
				OpensBetweenCompactPrompt : DefaultOpensBetweenCompactPrompt;

			// Scenario Animation Options
			m_ScenarioAnimationOptions.Read( storageXmlReadStream , aiVersion );
		}

		public override void Write( IStorageWriteStream astream )
		{
			base.Write( astream );
			IStorageXmlWriteStream storageXmlWriteStream = ( IStorageXmlWriteStream )astream;

			// User Options
			storageXmlWriteStream.WriteStartElement( "DomainOptions" );

			// A disabled prompt writes -1 in place of the count, so the count the user had is not
			// kept. After reload it comes back as the default.
			astream.WriteAttribute(
				"OpensBetweenCompactPrompt" ,
				( OpensBetweenCompactPromptEnabled == false ) ?
				NO_COMPACTS : OpensBetweenCompactPrompt );

			// Scenario Animation Options
			m_ScenarioAnimationOptions.Write( astream );

			storageXmlWriteStream.WriteEndElement();
		}

		#endregion Read/Write

		#region Protected/private methods

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets the default number of opens between compacts prompt.
		/// </summary>
		/// <value>
		///  The default number of opens between compacts prompt.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		protected virtual int DefaultOpensBetweenCompactPrompt
		{
			get
			{
				return 10;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Gets the default opens between compacts prompt enabled.
		/// </summary>
		/// <value>
		///  true if the default opens between compacts prompt enabled.
		/// </value>
		//////////////////////////////////////////////////////////////////////////
		protected virtual bool DefaultOpensBetweenCompactPromptEnabled
		{
			get
			{
				return true;
			}
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Validates the new opens between compacts prompt value against the 
		///  valid range.  If integer passed in is not within the valid range 
		///  then the valid value is returned otherwise the integer is returned.
		/// </summary>
		/// <param name="ai">
		///  The possible new opens between compacts prompt value
		/// </param>
		/// <returns>
		///  The valid new opens between compacts prompt value.
		/// </returns>
		//////////////////////////////////////////////////////////////////////////
		protected virtual int ValidOpensBetweenCompactPrompt( int ai )
		{
			// The current field value is the fallback, so an out-of-range assignment leaves the
			// previous valid count in place.
			return ( int )OpensBetweenCompactPromptValidater.ValidValue(
				ai ,
				m_intOpensBetweenCompactPrompt );
		}

		#endregion //Protected/private methods

		#region Static Variables and Methods

		#region Default Settings

		// NO_COMPACTS
		// A constant used to specify that no compacts should be forced
		// Used to set/get no compacts value from/to User Options.
		// (m_intOpensBetweenCompactPrompt == NO_COMPACTS) Implies Disabled.
		private static readonly int NO_COMPACTS = -1;

		#endregion //Default Settings

		#endregion //Static Variables and Methods

		#region Instance Data

		// Open count
		private bool m_boolOpensBetweenCompactPromptEnabled;
		private int m_intOpensBetweenCompactPrompt;
		private bool m_boolForceCompactOnOpen;
		private ScenarioAnimationOptions m_ScenarioAnimationOptions;

		#endregion //Instance Data
	}

	#endregion //DomainGlobalUserOptions Class
}
