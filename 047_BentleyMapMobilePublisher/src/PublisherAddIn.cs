// The add-in class by which the CAD host loads the publisher: the host finds it by its AddIn
// attribute, creates it and reads its key-in table (commands.xml), whose handlers are
// KeyInHandler's methods.
using System;
using Bentley.MicroStation;

namespace Bentley.Map.Mobile.Publisher
    {
    [AddIn(MdlTaskID = "MAPMOBILEPUBLISHER", KeyinTree = "Bentley.Map.Mobile.Publisher.commands.xml")]
    internal sealed class PublisherAddIn : AddIn
        {
        public PublisherAddIn(IntPtr mdlDesc)
            : base(mdlDesc)
            {
            }

        protected override int Run(string[] commandLine)
            {
            return 0;
            }
        }
    }
