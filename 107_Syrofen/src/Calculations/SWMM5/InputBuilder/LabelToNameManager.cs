/*
 * Names elements by the labels a supplied getter returns, and caches each result by ID so the
 * getter runs only once per ID.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder
{
	using System;
    using System.Globalization;
	using System.Collections.Generic;
	using System.Text;
	using Syrofen.Garvivik.Tools.SwmmInputBuilder;
	
	public class LabelToNameManager:ISwmmNameManager
	{
		Func<int,string> _GetLabel;
		Dictionary<int,string> _LabelMap= new Dictionary<int,string>();
		
		public LabelToNameManager(Func<int,string> labelGetter)
		{
            _GetLabel = labelGetter;
		}
		
		public string this[int id]
		{
			get{ return LabelForID(id); }
		}
		
		string LabelForID(int id)
		{
			if(_LabelMap.ContainsKey(id))
				return _LabelMap[id];
			string resultLabel = _GetLabel(id);
            // A null or empty label, or one with characters outside code page 1252, falls back to
            // the ID text; any other label has its spaces turned into underscores, so "Pipe A"
            // becomes "Pipe_A".
            if (string.IsNullOrEmpty(resultLabel) || ContainsUnsupportedUnicode(resultLabel))
                resultLabel = id.ToString(CultureInfo.InvariantCulture);
            else
                resultLabel = resultLabel.Replace(' ', '_');
			_LabelMap.Add(id,resultLabel);
			return resultLabel;
		}

        /// <summary>
        /// Encodes to code page 1252 and back; characters it can't hold come back as '?', so a
        /// label that already has a '?' also counts as unsupported.
        /// </summary>
        private bool ContainsUnsupportedUnicode(string label)
        {
            Encoding currentEncoding = Encoding.GetEncoding(1252);
            string result = currentEncoding.GetString(currentEncoding.GetBytes(label));
            return result.Contains("?");
         }
	}
}
