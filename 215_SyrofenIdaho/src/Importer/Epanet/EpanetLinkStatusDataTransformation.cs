using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


namespace Syrofen.Idaho.Importer.Epanet
{
/// <summary>
/// This transformation performs the following:
/// Converts the link status from the EPANET status section.
/// <para>INP - [CLOSED, OPEN]
/// <BR/> Output - [None, Closed]
/// </para>
/// </summary>
public class EpanetLinkStatusDataTransformation : EpanetEnumeratedDataTransformation
{
	public EpanetLinkStatusDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}

	#region TransformValueImpl
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		EpanetImporterDataSource importerDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
		
		object theSectionEntry = importerDataSource.GetSectionItem( "STATUS", context.OldElementID );
		object val2 = null;
		if( theSectionEntry == null )
		{
			// Without a STATUS entry, pipes keep their own value while every other link gets NONE.
			val2 = ((string) m_fieldAttributes[ "name" ]).Equals( "PipeStatus" ) ? sourceValue : "NONE";
		}
		else
		{
			val2 = ((StatusItem) theSectionEntry).StatusSetting.ToUpper();

			// A value that is not a status keyword on a pump is taken as a relative speed factor
			// and written to the initial settings.
			if( !m_enumMembersDic.Contains( val2 )	// Not a status keyword, so treat it as a pump relative speed setting
				&& m_importer.DomainDataSet.DomainElementTypeID( context.ElementID )
				== (int) Syrofen.Domain.DomainElementType.StandardPumpElementManager )
			{
				DomainElementDataTransformationContext domainElementTransormationContext = 
					(DomainElementDataTransformationContext) context;

				IEditField theField = (IEditField) m_importer.DomainDataSet.FieldManager.AlternativeField(
					"InitialSettings_RelativeSpeedFactor", (int) AlternativeType.InitialSettingsAlternative,
					(int) DomainElementType.StandardPumpElementManager,
					m_importer.GetAssignedIDForSourceID( domainElementTransormationContext.AlternativeID ) );

				double theValue;
				// Values that are not numbers are skipped without any warning.
				if( Double.TryParse( ((string) val2), NumberStyles.Any, CultureInfo.InvariantCulture, out theValue ) )
					theField.SetValue( context.ElementID, theValue );

				// The link status itself maps to NONE.
				val2 = "NONE";
			}
		}

		return base.TransformValueImpl( context, val2 );
	}
	#endregion
}
}
