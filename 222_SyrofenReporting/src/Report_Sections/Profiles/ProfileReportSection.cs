/*
 * Holds one profile section's data, all of it set at construction except ProfileSettings and
 * Scaled, which stay writable. The constructor hands project, scenario and section type to
 * ReportSectionBase and stores the rest. It then parses an aspect-ratio text such as "16:9" into
 * width 16 and height 9. The title comes from the current TextManager.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Report_Sections.Profiles
{
	public class ProfileReportSection : ReportSectionBase, IProfileReportDefinitionSection
	{
		#region Constructors

		public ProfileReportSection( IDomainProject domainProject, int scenarioID, SectionType sectionType, int profileId, 
                                     ProfileType profileType, double widthOfPageFactor, string aspectRatio, object profile, 
									 bool scaled)
			:base( domainProject, scenarioID, sectionType )
		{
			ProfileId = profileId;
			ProfileType = profileType;
			Profile = profile;
			WidthOfPageFactor = widthOfPageFactor;
			Scaled = scaled;
			// Runs last, so the width and height it sets are not overwritten. A null aspect ratio
			// throws here.
			GetAspectRatio( aspectRatio );
		}

		#endregion //Constructors

		#region Public Methods

		public int GetScenarioID()
		{
			return ScenarioID;
		}

		#endregion //Public Methods

		#region Properties

		// Overrides		
		public override string SectionTitle
		{
			get { return TextManager.Current[ "ProfileSectionTitle" ]; }
		}

		// IProfileReportDefinitionSection
		public int ProfileId { get; private set; }
		public ProfileType ProfileType { get; private set; }
		public double WidthOfPageFactor { get; private set; }
		public int AspectRatioWidth { get; private set; }
		public int AspectRatioHeight { get; private set; }
		public object Profile { get; private set; }
		public System.IO.Stream ProfileSettings { get; set; }
		public bool Scaled { get; set; }

		#endregion //Properties

		#region Private Methods

		private void GetAspectRatio( string AspectRatio )
		{
            char[] MyColon = { ':' };
            string[] AspectRatioArray = AspectRatio.Split(MyColon);

            // Text with no colon, or with more than one (e.g. "4:3:1"), leaves both values at 0.
            if( AspectRatioArray.Length == 2 )
			{
				// NumberStyles.Any allows surrounding spaces, so " 16 : 9 " parses. A non-numeric
				// part throws.
				AspectRatioWidth = Int32.Parse( AspectRatioArray[ 0 ], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture );
				AspectRatioHeight = Int32.Parse( AspectRatioArray[ 1 ], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture );
			}
		}

		#endregion //Private Methods
	}
}
