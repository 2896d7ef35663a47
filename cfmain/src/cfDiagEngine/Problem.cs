/*
 * Maps a numeric problem code to localized display strings. LoadStrings chooses four resource
 * identifier names and an image name for the code. It then resolves those identifiers through a
 * MuiString into text on a fresh Problem. The integer constructor runs LoadStrings, copies the
 * code and all five strings into itself, and disposes the temporary. Dispose and the finalizer
 * reset every field to zero or null, so a disposed Problem looks like one built by the
 * parameterless constructor.
 */
using System;
using System.Resources;
using System.Windows;
using Microsoft.Win32;



namespace cfDiagEngine
{
    public class Problem : IDisposable
    {
        /// <summary>
        /// The problem code this instance describes; it is zero after the parameterless constructor
        /// and after Dispose.
        /// </summary>
        public Int32 err;
        /// <summary>
        /// These four strings are localized text looked up from resource identifiers; each is null
        /// until loaded and again after Dispose.
        /// </summary>
        public string stTitle; 
		public string stKeyword;
		public string stDescription;
		public string stErrorCode;
		/// <summary>
		/// Image name taken straight from the switch in LoadStrings and never looked up in
		/// resources.
		/// </summary>
		public string stImage;




		// Constructor
        public Problem()
        {
            err = 0;
            stTitle = null;
            stKeyword = null;
            stDescription = null;
            stErrorCode = null;
            stImage = null;
        }

        // Constructor
        public Problem(Int32 i)
        {
            // LoadStrings reads nothing from its receiver, so this empty instance only makes the
            // call possible; its returned Problem replaces it.
            Problem r = new Problem();

            r = r.LoadStrings(i);
     
            // err comes from the argument here rather than from r, though both hold the same
            // value.
            err = i;
            stTitle = r.stTitle;
            stKeyword = r.stKeyword;
            stDescription = r.stDescription;
            stErrorCode = r.stErrorCode;
            stImage = r.stImage;
            // Disposing r only nulls r's own fields; the string references already copied into
            // this instance stay intact.
            r.Dispose();

        }

        // Destructor
        ~Problem()
        {
            // Resets the same fields to the same defaults as Dispose.
            err = 0;
            stTitle = null;
            stKeyword = null;
            stDescription = null;
            stErrorCode = null;
            stImage = null;

        }


        public void Dispose()
        {
            err = 0;
            stTitle = null;
            stKeyword = null;
            stDescription = null;
            stErrorCode = null;
            stImage = null;
        }

        /// <summary>
        /// Builds and returns a new Problem and leaves this instance unchanged. For example, code 7
        /// selects IDS_NS_DIAG_TITLE_9, IDS_CARD_8OH and image 8oH.
        /// </summary>
        public Problem LoadStrings(Int32 i)
        {
            Problem r = new Problem();
            r.err = i;
            string stDESC;
            string stKWD;
            string stTITL;
            string stERR;

            // The slot number in the identifiers does not always equal the code. Codes 1 to 3 use
            // their own number, 4 to 6 use the number plus one, and 7 to 16 use the number plus
            // two. Codes 17 and 18 fill slots 4 and 8.
            switch (i)
            {
                // Codes 0 and 255 share the slot-0 strings and the image Rev.
                case 0:
                case 255:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_0";
                    stKWD = "IDS_CARD_REV";
                    stTITL = "IDS_NS_DIAG_TITLE_0";
                    stERR = "IDS_NS_DIAG_ERROR_0";
                    r.stImage = "Rev";
                    break;
                 case 1:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_1";
                     stKWD = "IDS_CARD_1OH";
                     stTITL = "IDS_NS_DIAG_TITLE_1";
                    stERR = "IDS_NS_DIAG_ERROR_1";
                    r.stImage = "1oH";
                    break;
                case 2:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_2";
                    stKWD = "IDS_CARD_2OH";
                    stTITL = "IDS_NS_DIAG_TITLE_2";
                    stERR = "IDS_NS_DIAG_ERROR_2";
                    r.stImage = "2oH";
                    break;
                case 3:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_3";
                    stKWD = "IDS_CARD_3OH";
                    stTITL = "IDS_NS_DIAG_TITLE_3";
                    stERR = "IDS_NS_DIAG_ERROR_3";
                    r.stImage = "3oH";
                    break;
                case 17:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_4";
                    stKWD = "IDS_CARD_4OH";
                    stTITL = "IDS_NS_DIAG_TITLE_4";
                    stERR = "IDS_NS_DIAG_ERROR_4";
                    r.stImage = "4oH";
                    break;
                case 4:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_5";
                    stKWD = "IDS_CARD_5OH";
                    stTITL = "IDS_NS_DIAG_TITLE_5";
                    stERR = "IDS_NS_DIAG_ERROR_5";
                    r.stImage = "5oH";
                    break;
                case 5:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_6";
                    stKWD = "IDS_CARD_6OH";
                    stTITL = "IDS_NS_DIAG_TITLE_6";
                    stERR = "IDS_NS_DIAG_ERROR_6";
                    r.stImage = "6oH";
                    break;
                case 6:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_7";
                    stKWD = "IDS_CARD_7OH";
                    stTITL = "IDS_NS_DIAG_TITLE_7";
                    stERR = "IDS_NS_DIAG_ERROR_7";
                    r.stImage = "7oH";
                    break;
                // Code 18 has its own title, description and error strings, but it reuses code 6's
                // keyword IDS_CARD_7OH and image 7oH.
                case 18:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_8";
                    stKWD = "IDS_CARD_7OH";
                    stTITL = "IDS_NS_DIAG_TITLE_8";
                    stERR = "IDS_NS_DIAG_ERROR_8";
                    r.stImage = "7oH";
                    break;
                case 7:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_9";
                    stKWD = "IDS_CARD_8OH";
                    stTITL = "IDS_NS_DIAG_TITLE_9";
                    stERR = "IDS_NS_DIAG_ERROR_9";
                    r.stImage = "8oH";
                    break;
                case 8:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_10";
                    stKWD = "IDS_CARD_9OH";
					stTITL = "IDS_NS_DIAG_TITLE_10";
					stERR = "IDS_NS_DIAG_ERROR_10";
                    r.stImage = "9oH";
                    break;
                case 9:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_11";
                    stKWD = "IDS_CARD_0OH";
                    stTITL = "IDS_NS_DIAG_TITLE_11";
                    stERR = "IDS_NS_DIAG_ERROR_11";
                    r.stImage = "0oH";
                    break;
                case 10:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_12";
                    stKWD = "IDS_CARD_0OC";
                    stTITL = "IDS_NS_DIAG_TITLE_12";
                    stERR = "IDS_NS_DIAG_ERROR_12";
                    r.stImage = "0oC";
                    break;
                case 11:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_13";
                    stKWD = "IDS_CARD_JOC";
                    stTITL = "IDS_NS_DIAG_TITLE_13";
                    stERR = "IDS_NS_DIAG_ERROR_13";
                    r.stImage = "JoC";
                    break;
                case 12:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_14";
                    stKWD = "IDS_CARD_JOH";
                    stTITL = "IDS_NS_DIAG_TITLE_14";
                    stERR = "IDS_NS_DIAG_ERROR_14";
                    r.stImage = "JoH";
                    break;
                case 13:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_15";
                    stKWD = "IDS_CARD_QOC";
                    stTITL = "IDS_NS_DIAG_TITLE_15";
                    stERR = "IDS_NS_DIAG_ERROR_15";
                    r.stImage = "QoC";
                    break;
                case 14:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_16";
                    stKWD = "IDS_CARD_KOC";
                    stTITL = "IDS_NS_DIAG_TITLE_16";
                    stERR = "IDS_NS_DIAG_ERROR_16";
                    r.stImage = "KoC";
                    break;
                case 15:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_17";
                    stKWD = "IDS_CARD_QOH";
                    stTITL = "IDS_NS_DIAG_TITLE_17";
                    stERR = "IDS_NS_DIAG_ERROR_17";
                    r.stImage = "QoH";
                    break;
                case 16:
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_18";
                    stKWD = "IDS_CARD_KOH";
                    stTITL = "IDS_NS_DIAG_TITLE_18";
                    stERR = "IDS_NS_DIAG_ERROR_18";
                    r.stImage = "KoH";
                    break;
                    
                // Any code without a case, such as 19 or a negative value, gets the slot-99
                // strings and the image Jor.
                default: 
                    stDESC = "IDS_NS_DIAG_DESCRIPTION_99";
                    stKWD = "IDS_CARD_JOR";
                    stTITL = "IDS_NS_DIAG_TITLE_99";
                    stERR = "IDS_NS_DIAG_ERROR_99";
                    r.stImage = "Jor";
                    break;
             }

            // The using block disposes the MuiString after all four lookups; stImage is set
            // without going through it.
            using (cfMuiString.MuiString m = new cfMuiString.MuiString())
            {


                r.stDescription = m.LoadString(stDESC);
                r.stErrorCode = m.LoadString(stERR);
                r.stKeyword = m.LoadString(stKWD);
                r.stTitle = m.LoadString(stTITL);

            }

     


            // r now carries the code, four looked-up strings and the image name.
            return r;
        }

    }
}
