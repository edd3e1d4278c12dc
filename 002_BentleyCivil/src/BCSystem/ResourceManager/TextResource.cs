/*
 * Looks up strings from a ResourceManager for the UI culture captured at construction, returning
 * "<- id ->" when nothing is found, and can fill numbered "#n" placeholders from an argument
 * array.
 */
using System;
using System.Resources;
using System.Globalization;
namespace Bentley.Civil.BCSystem.ResourceManager
{
    public class TextResource
    {
        private System.Resources.ResourceManager _resourceManager;
        private System.Globalization.CultureInfo _cultureInfo;

        public TextResource(System.Resources.ResourceManager ResourceMgr)
        {
            _resourceManager = ResourceMgr;
            // Copied once, so later changes to the thread's UI culture do not affect this
            // instance.
            _cultureInfo = new CultureInfo(CultureInfo.CurrentUICulture.Name);
        }

        #region IDisposable Members

        /// <summary>
        /// After this call, every GetString overload returns the "&lt;- id -&gt;" marker.
        /// </summary>
        public void Dispose()
        {
            _resourceManager = null;
            _cultureInfo = null;
        }
        #endregion

        public string GetString(string resourceID)
        {
            string resValue = null;

            if ((_resourceManager != null) && (_cultureInfo != null))
            {
                resValue = _resourceManager.GetString(resourceID, _cultureInfo);
            }

            if (resValue == null) 
            {
              // For example, an unknown ID "Title" gives "<- Title ->", which makes missing
              // entries visible where the text is shown.
              resValue = "<- " + resourceID + " ->";
            }

            return resValue;
        }

        public string GetString(string resourceID, string[] args)
        {
            string resValue = null;

            if ((_resourceManager != null) && (_cultureInfo != null))
            {
                resValue = _resourceManager.GetString(resourceID, _cultureInfo);
                resValue = ParseArguments(resValue, args);
            }

            if (resValue == null)
            {
                resValue = "<- " + resourceID + " ->";
            }

            return resValue;
        }
        
        public string GetString(string resourceID, string[] args, string resourceIDAppend)
        {
            string resValue = null;

            if ((_resourceManager != null) && (_cultureInfo != null))
            {
                resValue = _resourceManager.GetString(resourceID, _cultureInfo);
                // Concatenation turns a missing main string into the appended text or an empty
                // string, so in this overload the marker appears only after Dispose.
                resValue = ParseArguments(resValue, args) + _resourceManager.GetString(resourceIDAppend, _cultureInfo);
            }

            if (resValue == null)
            {
                resValue = "<- " + resourceID + " ->";
            }

            return resValue;
        }
        
        private string ParseArguments(string value, string[] args)
        {
            if (value == null)
                return null;

            // "#1" takes args[0], "#2" takes args[1] and so on; for example "Copy #1 to #2" with
            // {"a", "b"} becomes "Copy a to b".
            for (int i = 0; i <= args.Length - 1; i++)
            {
                string arg = "#" + (i+1);
                string replValue = args[i];

                value = System.Text.RegularExpressions.Regex.Replace(value, arg, replValue);
            }

            return value;
        }
  
    }
}
