// Reads a publishing settings file (the XML-serialised JobInfo of 048) and checks publishing
// settings.
using System;
using System.IO;
using System.Xml.Serialization;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.PublishAPI
    {
    internal static class PublishingInfoManager
        {
        /// <summary>Reads the settings file; null on success, else the reason it could not be read.</summary>
        public static string ReadJobInfo(out JobInfo jobInfo, string settingsFile)
            {
            jobInfo = null;
            try
                {
                using (FileStream stream = File.OpenRead(settingsFile))
                    jobInfo = (JobInfo)new XmlSerializer(typeof(JobInfo)).Deserialize(stream);
                return null;
                }
            catch (Exception ex)
                {
                return (ex.InnerException ?? ex).Message;
                }
            }

        /// <summary>An output is valid when it names a file whose folder exists.</summary>
        public static bool IsOutputValid(string outputFile)
            {
            if (string.IsNullOrWhiteSpace(outputFile) || outputFile.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            string folder = Path.GetDirectoryName(outputFile);
            return !string.IsNullOrEmpty(Path.GetFileName(outputFile)) && !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
            }

        public static bool IsValid(PublishingInfo info)
            {
            return info != null && IsOutputValid(info.OutputFile);
            }
        }
    }
