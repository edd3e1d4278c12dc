/*
 * Builds the Help, RSS feed and CONNECT ribbon entries for the ribbon UI command factory, and
 * holds its command cache. Each Create method wraps a domain command in a RibbonUICommand or a
 * subclass of it, together with the name, label, tooltip and image resource keys. Most entries
 * wrap a HelpCommand with CommandType.Help, where a GraphicalHelpType picks the destination. Every
 * method then attaches RibbonServices.DispatcherElement before returning the command.
 * CreatedCommands allocates its dictionary on first read, with DEFAULT_DICTIONARY_SIZE capacity,
 * and returns that same instance afterwards.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Edit;
using Syrofen.Drawing.UI.Integration.Support.Commands.File;
using Syrofen.Drawing.UI.Integration.Support.Commands.Help;
using Syrofen.Drawing.UI.Integration.Support.Commands.Tools;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Drawing.UI.Integration.Support.Commands.Reports;
using Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	/// <summary>
	/// RibbonUICommandFactory for graphical product command.
	/// Sets the ribbon element's dispatcher property.
	/// </summary>
	public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
	{
		#region Create

		#region Help

		private IRibbonUICommand CreateTrainingCommand()
		{
			// The name, label key and tooltip title key all equal the command name. After the
			// description key come two image keys, and this entry fills only the first one. The
			// two boolean flags are the same for every HelpCommand in this file.
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpTraining",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.BentleyInstituteTraining), "HelpTraining", "HelpTraining", "HelpTraining",
				"Help_TrainingExtTooltip", "helptraining", string.Empty)
			;

			// Each factory method sets the dispatcher element before handing the command back, so
			// a new Create method should do the same.
			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateProfessionalServicesCommand()
		{
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpProfessionalServices",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.BentleyProfessionalServices), "HelpProfessionalServices",
				"HelpProfessionalServices", "HelpProfessionalServices", "Help_ProfessionalServicesExtTooltip", "professionalservices", string.Empty);

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateOnlineSupportCommand()
		{
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpOnlineSupport",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.OnlineSupport), "HelpOnlineSupport",
				"HelpOnlineSupport", "HelpOnlineSupport", "Help_OnlineSupportExtTooltip", "helpclientcaresupport", string.Empty);

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateDiscussionGroupsCommand()
		{
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpDiscussionGroups",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.DiscussionGroups), "HelpDiscussionGroups",
				"HelpDiscussionGroups", "HelpDiscussionGroups", "Help_DiscussionGroupsExtTooltip", "be", string.Empty);

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateRSSFeedsCommand()
		{
			// Unlike the help entries, this wraps an RssFeedsCommand aimed at the ConnectExplorer
			// docking manager, with its own feature-tracking GUID.
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new RssFeedsCommand(ParentFormUIModel,
				DockingManagerType.ConnectExplorer, FeatureTrackingGUIDs.ViewRSSFeeds, RibbonServices), "ViewRSSFeeds", "ViewRSSFeeds", "ViewRSSFeeds",
				"View_RssFeedsExtTooltip", "rss", string.Empty);

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateBentleyComCommand()
		{
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpBentleyCom",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.BentleyCom), "HelpBentleyCom", "HelpBentleyCom",
				"HelpBentleyCom", "Help_BentleyComExtTooltip", "bentley16", string.Empty);

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateLicenseManageCommand()
		{
			// Here the first image slot is empty and the image key goes in the second slot. The
			// description key must match the resource name exactly as written.
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new HelpCommand("HelpLicenseManagement",
				ParentFormUIModel, CommandType.Help, false, true, RibbonServices, GraphicalHelpType.LicenseManagement), "HelpLicenseManagement",
				"HelpLicenseManagement", "HelpLicenseManagement", "Help_LicenseManagementExTooltip", string.Empty, "licensemanagement32");

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}

		private IRibbonUICommand CreateHelpAboutCommand()
		{
			// ProductNameRibbonUICommand replaces the plain RibbonUICommand here. Its HelpCommand
			// uses CommandType.AboutBox and gets no GraphicalHelpType argument.
			var iRibbonUICommand = new ProductNameRibbonUICommand(
				new HelpCommand("HelpAboutProduct", ParentFormUIModel, CommandType.AboutBox, 
				false, true, RibbonServices),
				"HelpAboutProduct", "HelpAboutProduct", "HelpAboutProduct", "Help_AboutProductExtTooltip",
				string.Empty, "aboutproduct32");

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}
		#endregion Help

		#region CONNECT
		private IRibbonUICommand CreateCONNECTAdvisorCommand()
		{
			// Uses the six-argument form, with an empty tooltip description key and a single image
			// key.
			RibbonUICommand iRibbonUICommand = new RibbonUICommand(new CONNECTAdvisorCommand(ParentFormUIModel),
				"CONNECTAdvisor", "CONNECTAdvisor", "CONNECTAdvisor", string.Empty, "connectadvisor");

			iRibbonUICommand.SetDispatcherElement(RibbonServices.DispatcherElement);

			return iRibbonUICommand;
		}
		#endregion CONNECT

		#endregion Create

		#region Build Implementation

		private IDictionary<string, IRibbonUICommand> CreatedCommands
		{
			get
			{
				// The backing field stays null until the first read, so callers should go through
				// this property and never read m_createdCommands directly.
				if (m_createdCommands == null)
				{
					m_createdCommands = new Dictionary<string, IRibbonUICommand>(DEFAULT_DICTIONARY_SIZE);
				}

				return m_createdCommands;
			}
		}

		#endregion Build Implementation
	}
}
