/*
 * Form model for choosing OPC tags from a server. Begin opens an OPCDataSourceConnection to the
 * given host and server, and End closes it. While the form is open the connected OpcServer can be
 * browsed, and chosen tags collect in SelectedTags for the caller to read after the dialog closes.
 * Cancel clears that selection, so a cancelled dialog yields no tags. IsBatchAdd only decides
 * which prompt text is shown.
 */
namespace Syrofen.SCADA.Forms.Application.OPCPublishing
{
    using System.Collections.Generic;
    using Syrofen.Domain;
    using Syrofen.Framework.Application;
    using Syrofen.SCADA.Domain;
    using Syrofen.SCADA.Domain.OPC;
    using Syrofen.SCADA.Forms.Support;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using OPCDA.NET;

    public class OPCPublishingTagFormModel : Framework.Application.SyrofenFormModel
    {
        public OPCPublishingTagFormModel(IApplicationModel applicationModel, string host, string server, bool isBatchAdd)
            : base("OPCPublishingTagFormModel", applicationModel)
        {
            this.Host = host;
            this.Server = server;
            this.IsBatchAdd = isBatchAdd;
            // Each tag is stored as both key and value, so the dictionary holds each tag at most
            // once.
            this.SelectedTags = new Dictionary<string, string>();
            Connection = new OPCDataSourceConnection(host, server);
        }

        public override void Begin()
        {
            // Opens only when needed, so calling Begin on an already open connection does not
            // reopen it.
            if (!this.Connection.IsOpen)
            {
                this.Connection.Open();
            }

            base.Begin();
        }

        public bool IsConnectionValid()
        {
            // Any test result other than ConnectionOK counts as invalid.
            TestConnectionResult result = this.Connection.TestConnection(null);
            return result == TestConnectionResult.ConnectionOK;
        }

        public override void Cancel()
        {
            this.SelectedTags.Clear();
            base.Cancel();
        }

        public override void End()
        {
            if (this.Connection.IsOpen)
            {
                this.Connection.Close();
            }

            base.End();
        }

        public void AddTag(string tag)
        {
            // Adding a tag that is already selected does nothing, and removing one that is not
            // selected does nothing.
            if (!this.SelectedTags.ContainsKey(tag))
            {
                this.SelectedTags.Add(tag, tag);
            }
        }

        public void RemoveTag(string tag)
        {
            if (this.SelectedTags.ContainsKey(tag))
            {
                this.SelectedTags.Remove(tag);
            }
        }

        public string GetSelectionMessage()
        {
            if (this.IsBatchAdd)
            {
               return TextManager.Current["opcPublishingBatchAddTagsSelectionMessage"];
            }

            return TextManager.Current["opcPublishingAddTagSelectionMessage"];
        }

        public bool IsBatchAdd { get; private set; }

        public OpcServer OpcServer
        {
            get
            {
                return Connection.OPCServer;
            }
        }

        public IDictionary<string, string> SelectedTags { get; private set; }

        public override string HelpId
        {
            get
            {
                return "80050";
            }
        }

        private string Host { get; set; }



        private string Server { get; set; }

        private OPCDataSourceConnection Connection
        {
            get;
            set;
        }

    }
}
