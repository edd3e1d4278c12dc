namespace Syrofen.SCADA.Forms
{
	/// <summary>
	/// The keys of the texts the SCADA forms show (the string table holds each under its own name).
	/// </summary>
	public struct TextConstants
	{
		public const string CustomizeSQLStatementsInfoMessage = "CustomizeSQLStatementsInfoMessage";
		public const string CustomizeSQLStatementsResetToFalse = "CustomizeSQLStatementsResetToFalse";
		public const string DatabaseDatasourceValidation_DatasourceNotAvailable = "DatabaseDatasourceValidation_DatasourceNotAvailable";
		public const string DatabaseDatasourceValidation_DatasourceNotSpecified = "DatabaseDatasourceValidation_DatasourceNotSpecified";
		public const string DatabaseDatasourceValidation_FieldAlreadyInUse = "DatabaseDatasourceValidation_FieldAlreadyInUse";
		public const string DatabaseDatasourceValidation_QuestionableFieldNotFound = "DatabaseDatasourceValidation_QuestionableFieldNotFound";
		public const string DatabaseDatasourceValidation_SignalNameFieldNotSpecified = "DatabaseDatasourceValidation_SignalNameFieldNotSpecified";
		public const string DatabaseDatasourceValidation_SignalNameNotFound = "DatabaseDatasourceValidation_SignalNameNotFound";
		public const string DatabaseDatasourceValidation_SupportsSettingRequired = "DatabaseDatasourceValidation_SupportsSettingRequired";
		public const string DatabaseDatasourceValidation_TableNameNotAvailable = "DatabaseDatasourceValidation_TableNameNotAvailable";
		public const string DatabaseDatasourceValidation_TimeStampFieldNotFound = "DatabaseDatasourceValidation_TimeStampFieldNotFound";
		public const string DatabaseDatasourceValidation_TimeStampFieldNotSpecified = "DatabaseDatasourceValidation_TimeStampFieldNotSpecified";
		public const string DatabaseDatasourceValidation_ValueNameFieldNotSpecified = "DatabaseDatasourceValidation_ValueNameFieldNotSpecified";
		public const string DatabaseDatasourceValidation_ValueNameNotFound = "DatabaseDatasourceValidation_ValueNameNotFound";
		public const string ScadaDatasource_SelectEditMessage = "ScadaDatasource_SelectEditMessage";
	}

	/// <summary>
	/// The names of the database fields of a SCADA data source (each XFieldName names the field X).
	/// </summary>
	public struct DatabaseSourceConstants
	{
		public const string DatabaseType_DatasourceFieldName = "DatabaseType_Datasource";
		public const string DatabaseType_DatasourcePathFieldName = "DatabaseType_DatasourcePath";
		public const string DatabaseType_ProjectWisePersistenceSerializeStringFieldName = "DatabaseType_ProjectWisePersistenceSerializeString";
		public const string DatabaseType_UseCustomConnectionStringFieldName = "DatabaseType_UseCustomConnectionString";
		public const string ScadaDataSource_QuestionableFieldFieldName = "ScadaDataSource_QuestionableField";
		public const string ScadaDataSource_SignalNameFieldFieldName = "ScadaDataSource_SignalNameField";
		public const string ScadaDataSource_TableNameFieldName = "ScadaDataSource_TableName";
		public const string ScadaDataSource_TimeStampFieldFieldName = "ScadaDataSource_TimeStampField";
		public const string ScadaDataSource_ValueFieldFieldName = "ScadaDataSource_ValueField";
		public const string SourceFormatFieldName = "SourceFormat";
	}

	/// <summary>
	/// The names of the historical and real-time support fields of a SCADA data source.
	/// </summary>
	public struct ModelScadaDataSourceConstants
	{
		public const string ScadaDataSource_SupportsHistoricalDataFieldName = "ScadaDataSource_SupportsHistoricalData";
		public const string ScadaDataSource_SupportsRealtimeDataFieldName = "ScadaDataSource_SupportsRealtimeData";
	}

	/// <summary>
	/// The names of the label and OPC fields of a SCADA data source.
	/// </summary>
	public struct ModelingElementFields
	{
		public const string Label = "Label";
		public const string OPCDatasource_ComputerName = "OPCDatasource_ComputerName";
		public const string OPCDatasource_Server = "OPCDatasource_Server";
		public const string UseLocalMachine = "UseLocalMachine";
	}

	/// <summary>
	/// The names of the SCADA data source and signal fields the tree reads.
	/// </summary>
	public struct ScadaSupportElementFields
	{
		public const string ScadaDataSource_Expanded = "ScadaDataSource_Expanded";
		public const string ScadaSignal_ScadaDatasourceID = "ScadaSignal_ScadaDatasourceID";
		public const string ScadaSignal_SignalLabel = "ScadaSignal_SignalLabel";
	}

	/// <summary>
	/// The names of the signal fields the signal editor binds.
	/// </summary>
	public struct SignalKeys
	{
		public const string ScadaSignal_ScadaDatasourceID = "ScadaSignal_ScadaDatasourceID";
		public const string ScadaSignal_SignalLabel = "ScadaSignal_SignalLabel";
	}

	/// <summary>
	/// The data source editor's name and the key of its selection prompt.
	/// </summary>
	public struct DatasourceKeys
	{
		public const string ScadaDataSource = "ScadaDataSource";
		public const string ScadaDatasource_SelectEditMessage = "ScadaDatasource_SelectEditMessage";
	}
}

namespace Syrofen.SCADA.Forms
{
	/// <summary>
	/// The id a signal element is added with when it names a signal not yet in the model (the
	/// signal editor adds each signal whose id is 0).
	/// </summary>
	public struct ElementAddMode
	{
		public const int NewElement = 0;
	}
}
