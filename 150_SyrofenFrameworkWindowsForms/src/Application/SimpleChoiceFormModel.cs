using System.Collections;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The model of a dialog that asks the user to pick one entry of a list: its title, message and
	/// list label, the list with the members it shows and gives back, and the value picked.
	/// </summary>
	public class SimpleChoiceFormModel
	{
		public SimpleChoiceFormModel(string formTitle, string message, string comboboxLabel, IList choiceDataSource, string dataSourceDisplayMember, string dataSourceValueMember)
		{
			FormTitle = formTitle;
			MessageString = message;
			ComboboxLabel = comboboxLabel;
			ChoiceDataSource = choiceDataSource;
			DataSourceDisplayMember = dataSourceDisplayMember;
			DataSourceValueMember = dataSourceValueMember;
		}

		public string FormTitle { get; private set; }
		public string MessageString { get; private set; }
		public string ComboboxLabel { get; private set; }
		public IList ChoiceDataSource { get; private set; }
		public string DataSourceDisplayMember { get; private set; }
		public string DataSourceValueMember { get; private set; }
		public object SelectedObject { get; set; }
	}
}
