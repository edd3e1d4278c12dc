/*
 * Switches TeeChart's built-in UI text to the language of the current UI culture. SetLanguage
 * takes the culture's lowercased two-letter ISO language code and matches it against the
 * translations the library ships. On a match it calls that translation's Activate method. Chinese
 * and Portuguese are split further by the culture's LCID. A language with no matching case makes
 * no call at all, so the chart keeps whatever language it already had.
 */
using System.Globalization;
using Steema.TeeChart.Languages;

namespace Syrofen.Framework.Windows.Forms.Steema.Support
{
    public class TeeChartLanguageHelper
    {

        /// <summary>
        /// Static and stateless. Each call reads CurrentUICulture anew and runs at most one
        /// Activate, so calling it again after the UI culture changes activates the matching
        /// translation for the new culture.
        /// </summary>
        public static void SetLanguage() 
        {
            //Refer to http://www.teechart.net/sdk/Chart_Manual/German/08%20Localization/8.2.2%20Using%20Built-in%20Language%20Translations.htm
            //for info on supported languages
            switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower())
            { 
                // Each case tests only the language part of the culture, so regional variants of a
                // language share one translation. The only exceptions are the LCID checks under
                // Chinese and Portuguese.
                case ("ar"): //Arabic
                    {
                        Arabic.Activate();
                        break;
                    }
                case ("zh"): //Chinese
                    {
                        // Only the culture with LCID 1028 gets the traditional set. Every other
                        // Chinese culture, whatever its region, falls through to ChineseSimp.
                        if (CultureInfo.CurrentUICulture.LCID == 1028)
                            { 
                                ChineseTrad.Activate();
                            }
                        else 
                            {
                            ChineseSimp.Activate();
                        }
                        break;
                    }
                case ("da"): //Danish
                    {
                        Danish.Activate();
                        break;
                    }
                case ("nl"): //Dutch
                    {
                        Dutch.Activate();
                        break;
                    }
                case ("fi"): //Finnish
                    {
                        Finnish.Activate();
                        break;
                    }
                case ("fr"): //French
                    {
                        French.Activate();
                        break;
                    }
                case ("de"): //German
                    {
                        German.Activate();
                        break;
                    }
                case ("he"): //Hebrew
                    {
                        Hebrew.Activate();
                        break;
                    }
                case ("hu"): //Hungarian
                    {
                        Hungarian.Activate();
                        break;
                    }
                case ("id"): //Indonesia
                    {
                        Indonesian.Activate();
                        break;
                    }
                case ("it"):  //Italian
                    {
                        Italian.Activate();
                        break;
                    }
                case ("ja"): //Japanese
                    {
                        Japanese.Activate();
                        break;
                    }
                case ("ko"): //Korean
                    {
                        Korean.Activate();
                        break;
                    }
                case ("no"): //Norwegian
                    {
                        Norwegian.Activate();
                        break;
                    }
                case ("pl"): //Polish
                    {
                        Polish.Activate();
                        break;
                    }
                case ("pt"): //Portuguese
                    {
                        // Only LCID 1046 activates the Brazilian translation; any other Portuguese
                        // culture gets Portuguese.
                        if (CultureInfo.CurrentUICulture.LCID == 1046)
                        { 
                            Brazilian.Activate();
                        }
                        else 
                        {
                            Portuguese.Activate();
                        }
                        break;
                    }
                case ("ru"): //Russian
                    {
                        Russian.Activate();
                        break;
                    }
                case ("sk"): //Slovak
                    {
                        Slovak.Activate();
                        break;
                    }
                case ("sl"): //Slovene
                    {
                        Slovene.Activate();
                        break;
                    }
                case ("es"): //Spanish
                    {
                        Spanish.Activate();
                        break;
                    }
                case ("sv"): //Swedish
                    {
                        Swedish.Activate();
                        break;
                    }
                case ("tr"): //Turkish
                    {
                        Turkish.Activate();
                        break;
                    }
                case ("uk"): //Ukrainian
                    {
                        // After this last case the switch has no default branch. A code such as
                        // "en" or any unlisted language therefore activates nothing and leaves the
                        // current chart language in place.
                        Ukrainian.Activate();
                        break;
                    }
                //default is English
            }
        }
    }
}
