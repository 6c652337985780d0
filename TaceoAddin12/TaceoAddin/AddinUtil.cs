/*
 * Helpers for an Outlook add-in that build the notice text sent with a protected message, collect
 * normalized sender and recipient addresses through Redemption safe objects, and patch a message
 * body saved as an HTML file. The text builders take every phrase from Blather.String and read the
 * same rights Hashtable keys: ExtractRights, PrintRights, UseStartDate, UseEndDate, StartDate and
 * EndDate. The HTML builder passes the export flag from its rights step on to its reader-list
 * step. Every non-null address the lookups find passes through ParseEmailAddress. SetAuthor and
 * FixDates each read a whole file, rewrite the text in memory and write it back to the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using Redemption;


using Word = Microsoft.Office.Interop.Word;

using ZalraRio;
using TaceoCommandLib;

namespace TaceoAddin {
    /// <summary>
    /// Holds only static members, so an instance carries no state and every helper can be called
    /// without one.
    /// </summary>
    public class AddinUtil {


        public AddinUtil() {
        }

        // Generate MailItem properties
        public static string EmailMessageLink(string senderEmailAddr) {
            // Builds one HTML paragraph holding an anchor whose href is the OLAddinReferralURL
            // text with senderEmailAddr appended directly, with no separator or encoding. A null
            // address adds nothing, because string concatenation treats null as empty.
            string body = "<p> <a href = ";
            body += "\"";
            body += ZalraRio.Blather.String("OLAddinReferralURL");
            body += 	senderEmailAddr;
            body += "\"";
            body += "> Get Taceo! </a> </p>";
            return body;
        }


        // Generate MailItem properties
        public static string EmailMessagePlainText(string fullName,
                                                   string senderEmailAddress,
                                                   Hashtable rights,
                                                   int numAttachments) {
            // Builds the plain-text notice: the header, two blank lines, the sender line, the
            // rights line, an optional access-date line, two blank lines and the slogan. Every
            // rights key read here must be present. A missing flag or date unboxes null to a value
            // type and throws NullReferenceException.
            TextWriter messageString = new StringWriter();
            messageString.WriteLine(ZalraRio.Blather.String("OLAddinMessageHeader").Trim());
            messageString.WriteLine();
            messageString.WriteLine();

            // The OLAddinMessageFrom text is used as a composite format string, so the trimmed
            // sender lands where its {0} placeholder sits. A text with no placeholder drops the
            // address, and a null sender throws at Trim.
            messageString.WriteLine(ZalraRio.Blather.String("OLAddinMessageFrom").Trim(),
                                    senderEmailAddress.Trim());

            // The summary from GetRightsString goes to Blather.String as a second argument, and
            // the result is trimmed before it is written.
            messageString.WriteLine(ZalraRio.Blather.String("OLAddinMessageRights",
                                    GetRightsString(rights)).Trim());

            // write out date information strings
            //
            if (((bool)rights["UseStartDate"]) && !((bool)rights["UseEndDate"])) {
                // Only the start flag set writes the begin date and time. Only the end flag set
                // writes the end date and time. Both set writes the two on one line, separated by
                // a comma and three spaces. Neither set writes no date line. Dates use the current
                // culture's short date and time formats.
                messageString.WriteLine(
                    ZalraRio.Blather.String("OLAddinMessageRightsBegin") + " "
                  + ((DateTime)rights["StartDate"]).ToShortDateString() + " "
                  + ((DateTime)rights["StartDate"]).ToShortTimeString());
            } else if (!((bool)rights["UseStartDate"]) && ((bool)rights["UseEndDate"])) {
                messageString.WriteLine(
                    ZalraRio.Blather.String("OLAddinMessageRightsEnd") + " "
                  + ((DateTime)rights["EndDate"]).ToShortDateString() + " "
                  + ((DateTime)rights["EndDate"]).ToShortTimeString());
            } else if (((bool)rights["UseStartDate"]) && ((bool)rights["UseEndDate"])) {
                messageString.WriteLine(
                    ZalraRio.Blather.String("OLAddinMessageRightsBegin") + " "
                  + ((DateTime)rights["StartDate"]).ToShortDateString() + " "
                  + ((DateTime)rights["StartDate"]).ToShortTimeString() + ",   "
                  + ZalraRio.Blather.String("OLAddinMessageRightsEnd") + " "
                  + ((DateTime)rights["EndDate"]).ToShortDateString() + " "
                  + ((DateTime)rights["EndDate"]).ToShortTimeString());
            }
            // These blank lines are written whatever the date flags are, so the slogan always sits
            // two lines below the last rights line.
            messageString.WriteLine();
            messageString.WriteLine();
            messageString.WriteLine(ZalraRio.Blather.String("OLAddinMessageSlogan").Trim());

            return messageString.ToString();
        }

        // Generate MailItem properties
        public static string EmailMessageBody(string fullName,
                                              string senderAddress,
                                              Hashtable properties,
                                              int numAttachments) {
            // The four-argument overload gives the plain-text notice. Only the overload that also
            // takes a subject produces HTML.
            return EmailMessagePlainText(fullName, senderAddress, properties, numAttachments);
        }

        public static string EmailMessageBody(string fullName,
                                              string senderAddress,
                                              Hashtable properties,
                                              int numAttachments,
                                              string subject) {
            // Having a subject is what selects the HTML notice. The subject is formatted into the
            // OLAddinHtmlMessageSubject template as given, without trimming.
            return EmailMessageHtmlText(fullName, senderAddress, properties, numAttachments, subject);
        }

        /// <summary>
        /// Reads the saved body file, puts author right after the first "&lt;B&gt;From:&lt;/B&gt;"
        /// label and writes the whole text back. If the label is missing, the method returns and
        /// the file is left as it was.
        /// </summary>
        public static void SetAuthor(string emailPath, string author) {
            StreamReader sr = null;
            StreamWriter sw = null;
            string email = string.Empty;

            // read in the email body
            try {
                // The whole file is read into memory, and the finally block closes the reader even
                // if reading throws. A failure here propagates before anything is written.
                sr = new StreamReader(emailPath);
                email = sr.ReadToEnd();
            } finally {
                if (sr != null) {
                    sr.Close();
                }
            }

            // remove from email
            int insertPoint = email.IndexOf("<B>From:</B> ");
            // The search includes the trailing space, so a label followed directly by another
            // character counts as absent.
            if (insertPoint < 0) {
                return;
            }
            // insertPoint now sits on the space after the label. For "<B>From:</B> Old" and author
            // "New", firstPart becomes "<B>From:</B>New " and the result is "<B>From:</B>New Old".
            insertPoint += "<B>From:</B>".Length;

            string firstPart, secondPart;

            firstPart = email.Substring(0, insertPoint);
            firstPart += author;
            firstPart += " ";

            // Skipping one character drops the space that followed the label. The space appended
            // after author takes its place between the author and the text that was already there.
            secondPart = email.Substring(insertPoint + 1);

            // Reinsert
            email = firstPart + secondPart;

            // write out the file
            try {
                // StreamWriter(path) overwrites the file and writes UTF-8, so the encoding read
                // back in is not carried over.
                sw = new StreamWriter(emailPath);
                sw.Write(email);
            } finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Rewrites the weekday, month, day, year, hour and AM/PM that follow "Sent:" in the saved
        /// body so that they show the current local time. Each step searches forward from the
        /// position the previous step left, so the parts must appear in that order. Weekday and
        /// month lengths are inferred from English names, and the replacements are English too.
        /// </summary>
        public static void FixDates(string emailPath) {
            StreamReader sr = null;
            string email = string.Empty;

            // read in the email body
            try {
                sr = new StreamReader(emailPath);
                email = sr.ReadToEnd();
            } finally {
                if (sr != null) {
                    sr.Close();
                }
            }

            // get current date
            DateTime dt = DateTime.Now;


            int sIndex;

            // The lower-cased search finds "sent:" in any capitalization. If it is absent, an
            // ApplicationException is thrown before the file is touched.
            sIndex = email.ToLower().IndexOf("sent:");

            if (sIndex < 0) {
                throw new ApplicationException(
                    "sent was not found in message body");
            }

            // The first of the two spellings that is present.
            int dayLower = email.IndexOf("day");
            int dayUpper = email.IndexOf("DAY");
            // Takes the earlier of the two spellings that occur, or -1 when neither occurs.
            // Mixed-case forms such as "Day" are not matched here.
            int begin = (dayLower < 0) ? dayUpper : ((dayUpper < 0) ? dayLower : Math.Min(dayLower, dayUpper));

            // The weekday is fixed only when "day" or "DAY" comes before the first case-sensitive
            // "To:". If "To:" is missing, cIndex is -1, the test fails and the method returns
            // without writing.
            int cIndex = email.IndexOf("To:");

            // if no date to fix, return
            bool doDateFix = (begin >= 0 && begin < cIndex);
            if (!doDateFix) {
                return;
            }

            // From the "sent:" position this matches only lower-case "day". The letter just before
            // it tells which weekday name this is and how long it is.
            sIndex = email.IndexOf("day", sIndex);
            // 'n' covers Monday and Sunday, and 'i' covers Friday; both start three characters
            // back and are six long. 'r' covers Thursday and Saturday, which start five back and
            // are eight long.
            string test = email[sIndex - 1].ToString().ToLower();

            // remove day of the week

            if (test == "n") {
                sIndex = sIndex - 3;
                email = email.Remove(sIndex, 6);
                email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                sIndex = sIndex + 6;
            } else if (test == "i") {
                sIndex = sIndex - 3;
                email = email.Remove(sIndex, 6);
                email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                sIndex = sIndex + 6;
            } else if (test == "r") {
                sIndex = sIndex - 5;
                email = email.Remove(sIndex, 8);
                email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                sIndex = sIndex + 8;
            } else {
                // Here the letter four before "day" decides. 't' is Tuesday, starting four back
                // and seven long. 'd' is Wednesday: in "Wednesday" "day" begins at offset 6 and
                // offset 2 holds 'd', so nine characters are removed from offset 0. Anything else
                // is treated as an eight-letter name.
                test = email[sIndex - 4].ToString().ToLower();
                if (test == "t") {
                    sIndex = sIndex - 4;
                    email = email.Remove(sIndex, 7);
                    email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                    // sIndex moves by fixed amounts, not by the length of the inserted name. It
                    // only has to land before the month, because the next step searches forward
                    // for the month's capital letter.
                    sIndex = sIndex + 4;
                } else if (test == "d") {
                    sIndex = sIndex - 6;
                    email = email.Remove(sIndex, 9);
                    email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                    sIndex = sIndex + 6;
                } else {
                    sIndex = sIndex - 5;
                    email = email.Remove(sIndex, 8);
                    email = email.Insert(sIndex, dt.DayOfWeek.ToString());
                    sIndex = sIndex + 8;
                }
            }

            // now fix month
            string month = "";

            // dt.Month runs from 1 to 12, so one English month name is always chosen.
            switch (dt.Month) {
            case (1): month = "January"; break;
            case (2): month = "February"; break;
            case (3): month = "March"; break;
            case (4): month = "April"; break;
            case (5): month = "May"; break;
            case (6): month = "June"; break;
            case (7): month = "July"; break;
            case (8): month = "August"; break;
            case (9): month = "September"; break;
            case (10): month = "October"; break;
            case (11): month = "November"; break;
            case (12): month = "December"; break;
            }


            // The month is taken to start at the next capital J, F, A, M, S, O, N or D. If there
            // is none, sIndex is -1 and the next index throws.
            sIndex = email.IndexOfAny(new char[] { 'J', 'F', 'A', 'M', 'S', 'O',
                                                   'N', 'D'}, sIndex);

            // Unambiguous initials map to fixed lengths: F is 8 (February), S is 9 (September), O
            // is 7 (October), N is 8 (November) and D is 8 (December). If the letter matches no
            // branch, nothing is replaced and sIndex stays at that letter.
            test = email[sIndex].ToString().ToLower();
            if (test == "f") {
                email = email.Remove(sIndex, 8);
                email = email.Insert(sIndex, month);
                sIndex = sIndex + month.Length;
            } else if (test == "s") {
                email = email.Remove(sIndex, 9);
                email = email.Insert(sIndex, month);
                sIndex = sIndex + month.Length;
            } else if (test == "o") {
                email = email.Remove(sIndex, 7);
                email = email.Insert(sIndex, month);
                sIndex = sIndex + month.Length;
            } else if (test == "n") {
                email = email.Remove(sIndex, 8);
                email = email.Insert(sIndex, month);
                sIndex = sIndex + month.Length;
            } else if (test == "d") {
                email = email.Remove(sIndex, 8);
                email = email.Insert(sIndex, month);
                sIndex = sIndex + month.Length;
            } else if (test == "j") {
                // J months are told apart by their fourth letter: 'e' is June and 'y' is July,
                // both four long, and 'u' is January, seven long.
                test = email[sIndex + 3].ToString().ToLower();
                if (test == "e") {
                    email = email.Remove(sIndex, 4);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
                if (test == "y") {
                    email = email.Remove(sIndex, 4);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
                if (test == "u") {
                    email = email.Remove(sIndex, 7);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
            } else if (test == "a") {
                // A months are told apart by their second letter: 'r' is April, five long, and 'u'
                // is August, six long.
                test = email[sIndex + 1].ToString().ToLower();
                if (test == "r") {
                    email = email.Remove(sIndex, 5);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
                if (test == "u") {
                    email = email.Remove(sIndex, 6);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
            } else if (test == "m") {
                // M months are told apart by their third letter: 'y' is May, three long, and 'r'
                // is March, five long.
                test = email[sIndex + 2].ToString().ToLower();
                if (test == "y") {
                    email = email.Remove(sIndex, 3);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
                if (test == "r") {
                    email = email.Remove(sIndex, 5);
                    email = email.Insert(sIndex, month);
                    sIndex = sIndex + month.Length;
                }
            }

            // now keep sIndex at Day and then do day & year
            sIndex = email.IndexOfAny(new char[] {'1', '2', '3', '4', '5', '6', '7',
                                                  '8', '9', '0'}, sIndex);
            // Exactly two characters are removed from the first digit after the month, whatever
            // the day's width. dt.Day is inserted without padding, so the 7th becomes "7".
            email = email.Remove(sIndex, 2);
            email = email.Insert(sIndex, dt.Day.ToString());
            sIndex = sIndex + 2;

            // now work on year state
            sIndex = email.IndexOfAny(new char[] {'1', '2', '3', '4', '5', '6', '7',
                                                  '8', '9', '0'}, sIndex);
            // The year is taken to be the next run of four characters starting at a digit, and it
            // is replaced by the four-digit current year.
            email = email.Remove(sIndex, 4);
            email = email.Insert(sIndex, dt.Year.ToString());
            sIndex = sIndex + 4;

            // now keep sIndex at Hour time and then do hours & stuff
            bool pmoram = false;
            // The hour is the next digit after the year. This step and the minute step replace the
            // time text with the current time in 12-hour form.
            sIndex = email.IndexOfAny(new char[] {'1', '2', '3', '4', '5', '6', '7',
                                                  '8', '9', '0'}, sIndex);

            // If a colon sits four characters past the first digit, four characters are removed;
            // otherwise five are. For "10:30" five characters go.
            if (email[sIndex + 4] == ':') {
                email = email.Remove(sIndex, 4);
            } else {
                email = email.Remove(sIndex, 5);
            }

            int hour = dt.Hour;
            // 12 to 23 mark PM. 13 to 23 drop by 12, and midnight 0 shows as 12. For 14:07 the
            // result is "2:07" PM; for 00:05 it is "12:05" AM.
            if (hour >= 12) {
                pmoram = true;
            }
            if (hour > 12) {
                hour = hour - 12;
            } else if (hour == 0) {
                hour = 12;
            }

            string minute;
            minute = dt.Minute.ToString();
            // Minutes are padded to two digits, so 7 minutes gives "07".
            if (dt.Minute < 10) {
                minute = "0" + minute;
            }

            string timeString = hour.ToString() + ":" + minute;

            email = email.Insert(sIndex, timeString);

            sIndex = sIndex + timeString.Length;

            // The next 'M' or 'm' after the new time is taken to be the second letter of the old
            // AM/PM marker.
            sIndex = email.IndexOfAny(new char[] {'M', 'm'},
                                         sIndex);

            // The two characters from the one before that M are replaced, so "am" or "PM" becomes
            // the marker for the current hour.
            if (pmoram) {
                email = email.Remove(sIndex - 1, 2);
                email = email.Insert(sIndex - 1, "PM");
            } else {
                email = email.Remove(sIndex - 1, 2);
                email = email.Insert(sIndex - 1, "AM");
            }

            // write out the file
            StreamWriter sw = null;
            try {
                // The edited text overwrites the original file as UTF-8. Until this point the file
                // on disk stays unchanged.
                sw = new StreamWriter(emailPath);
                sw.Write(email);
            } finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Returns a lower-cased bare address for one recipient, or null. SMTP entries give their
        /// Address, EX entries give the value get_Fields reads for the shown tag, and entries of
        /// any other type give null. When no address entry exists even after resolving,
        /// recipient.Address is used.
        /// </summary>
        static string GetRecipientAddress(SafeRecipient recipient) {
            string normalizedEmailAddress = null;

            if (recipient.AddressEntry == null) {
                // Resolution is attempted only when no address entry is attached. The entry is
                // checked again afterwards because resolving can fail.
                recipient.Resolve(false);
            }

            if (recipient.AddressEntry != null) {
                DebugLog.WriteLine("recipient.AddressEntry.Type: {0}",
                    recipient.AddressEntry.Type);

                if (recipient.AddressEntry.Type == "SMTP") {
                    normalizedEmailAddress = recipient.AddressEntry.Address;
                } else if (recipient.AddressEntry.Type == "EX") {
                    normalizedEmailAddress =
                        recipient.AddressEntry.get_Fields(0x39FE001E) as String;
                }
            } else {
                normalizedEmailAddress = recipient.Address;
            }

            if (normalizedEmailAddress != null) {
                DebugLog.WriteLine(
                    "Redemption thinks the email address is {0}",
                    normalizedEmailAddress);

                // Display-name text and spaces are stripped only when an address was found. A null
                // result is returned as null and callers skip it.
                normalizedEmailAddress =
                    AddinUtil.ParseEmailAddress(normalizedEmailAddress);

                DebugLog.WriteLine(
                    "Address was stripped to {0}", normalizedEmailAddress);
            } else {
                DebugLog.WriteLine(
                    "Redemption says it can't find an email address");
            }

            return normalizedEmailAddress;
        }

        /// <summary>
        /// Collects the normalized To and CC addresses of the item through a Redemption
        /// SafeMailItem. Recipients that yield no address are left out, so the list can be shorter
        /// than the recipient count, and duplicates are kept.
        /// </summary>
        public static IList GetRecipients(Outlook.MailItem mailItem) {
            DebugLog.BeginMethodEntry("Utility.GetRecipients ()");

            SafeMailItem redemptionMailItem = new SafeMailItemClass();
            redemptionMailItem.Item = mailItem;

            ArrayList emailAddresses = new ArrayList();

            foreach (SafeRecipient recipient in redemptionMailItem.Recipients) {
                // The raw recipient type is cast to the Outlook enum. BCC and any other types are
                // ignored here and handled by GetBCCRecipients.
                OlMailRecipientType type = (OlMailRecipientType)recipient.Type;
                if (type == OlMailRecipientType.olTo ||
                    type == OlMailRecipientType.olCC) {
                    string recipientEmailAddress = GetRecipientAddress(recipient);
                    if (recipientEmailAddress != null) {
                        emailAddresses.Add(recipientEmailAddress);
                    }
                }
            }
            DebugLog.EndMethodEntry();
            return emailAddresses;
        }

        /// <summary>
        /// Same as GetRecipients, but only BCC recipients are kept. The two lists together cover
        /// To, CC and BCC.
        /// </summary>
        public static IList GetBCCRecipients(Outlook.MailItem mailItem) {
            DebugLog.BeginMethodEntry("Utility.GetBCCRecipients ()");

            SafeMailItem redemptionMailItem = new SafeMailItemClass();
            redemptionMailItem.Item = mailItem;

            ArrayList emailAddresses = new ArrayList();
            foreach (SafeRecipient recipient in redemptionMailItem.Recipients) {
                if (recipient.Type == (int)OlMailRecipientType.olBCC) {
                    string recipientEmailAddress = GetRecipientAddress(recipient);
                    if (recipientEmailAddress != null) {
                        emailAddresses.Add(recipientEmailAddress);
                    }
                }
            }

            DebugLog.EndMethodEntry();
            return emailAddresses;
        }

        /// <summary>
        /// Takes the sender from the current Redemption session user rather than from mailItem,
        /// which is only wrapped by nothing here. Types other than SMTP and EX leave the result
        /// null.
        /// </summary>
        public static string GetSenderAddress(Outlook.MailItem mailItem) {
            DebugLog.BeginMethodEntry("Utility.GetSenderAddress ()");

            SafeCurrentUser currentUser = new SafeCurrentUserClass();

            DebugLog.WriteLine("currentUser.Type: {0}",
                                    currentUser.Type);

            string senderEmailAddress = null;
            if (currentUser.Type == "SMTP") {
                senderEmailAddress = currentUser.Address;
            }
            if (currentUser.Type == "EX") {
                senderEmailAddress = currentUser.get_Fields(0x39FE001E) as String;
            }

            if (senderEmailAddress != null) {
                DebugLog.WriteLine(
                    "Redemption thinks the email address is {0}",
                    senderEmailAddress);

                senderEmailAddress =
                    AddinUtil.ParseEmailAddress(senderEmailAddress);

                DebugLog.WriteLine(
                    "Address was stripped to {0}", senderEmailAddress);
            } else {
                DebugLog.WriteLine(
                    "Redemption says it can't find an email address");
            }

            DebugLog.EndMethodEntry();
            return senderEmailAddress;
        }

        /// <summary>
        /// Returns the current user's display name as given, with no normalization.
        /// </summary>
        public static string GetSenderName() {
            DebugLog.BeginMethodEntry("Utility.GetSenderName ()");

            SafeCurrentUser currentUser = new SafeCurrentUserClass();

            DebugLog.EndMethodEntry();
            return currentUser.Name;
        }

        /// <summary>
        /// Returns a local path to the attachment's content. By-value, embedded and OLE attachments
        /// are first saved into the temp folder under their own file name. By-reference attachments
        /// return their stored PathName, and other types return an empty string.
        /// </summary>
        public static string GetAttachmentPath(Outlook.Attachment attachment) {
            switch (attachment.Type) {
                case OlAttachmentType.olByValue:
                case OlAttachmentType.olEmbeddeditem:
                case OlAttachmentType.olOLE:
                    // The path is the temp folder plus the attachment's file name, so attachments
                    // with the same name map to the same file.
                    string filename = Path.GetTempPath() + attachment.FileName;
                    attachment.SaveAsFile(filename);
                    return filename;
                case OlAttachmentType.olByReference:
                    return attachment.PathName;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the TELVILIO subfolder of the temp path, with a trailing backslash, and creates
        /// it on first use. Callers can append a file name directly.
        /// </summary>
        public static string GetTempECCPath() {
            string tempPath = Path.GetTempPath() + @"TELVILIO\";
            if (!Directory.Exists(tempPath)) {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }


        static ArrayList MakeRecipientList(string addresses) {
            int index = 0;
            int next = 1;
            ArrayList recipients = new ArrayList();

            while (next < addresses.Length) {
                while (addresses[next] != ';') {
                    next++;
                }
                recipients.Add(addresses.Substring(index, next - index - 1));
                index++;    // move past separator char
                next++;           // move past separator char
            }
            return new ArrayList();
        }

        /// <summary>
        /// Scans the HTML backwards for "&lt;/html&gt;", then "&lt;/body&gt;", then "&lt;/div&gt;",
        /// then the last "&lt;p", then the "&lt;p" before it, and returns the index one before that
        /// earlier paragraph. Each stage resumes where the previous one stopped, and when any stage
        /// runs down to 0 the rest are skipped and -1 comes back.
        /// </summary>
        public static int ParseInsertPoint(string body) {
            int count = body.Length - 1;
            // find </html>
            for (; count > 0; count--) {
                if (body[count] == '<' &&
                    (body.Substring(count, 7)).ToLower() == "</html>") {
                    break;
                }
            }
            // find </body>, if necessary
            // - </html> comes afer </Body>
            if (count != 0) {
                for (; count > 0; count--) {
                    if (body[count] == '<' &&
                        (body.Substring(count, 7)).ToLower() == "</body>") {
                        break;
                    }
                }
            }

            // find </div>, if necessary
            // - </Body> comes afer </Div>
            if (count != 0) {
                for (; count > 0; count--) {
                    if (body[count] == '<' &&
                        (body.Substring(count, 6)).ToLower() == "</div>") {
                        break;
                    }
                }
            }

            // see if we need to go to last <P></P>
            if (count != 0) {
                for (; count > 0; count--) {
                    if (body[count] == '<' &&
                        (body.Substring(count, 2)).ToLower() == "<p") {
                        // Stepping back one keeps the next loop from matching this same "<p"
                        // again. For "<p>a</p><p>b</p></div></body></html>" the last "<p" is the
                        // one before "b", and the result is the index just before the "<p" of "a".
                        count--;
                        break;
                    }
                }
            }

            // find previous <p>
            if (count != 0) {
                for (; count > 0; count--) {
                    if (body[count] == '<' &&
                        (body.Substring(count, 2)).ToLower() == "<p") {
                        return count - 1;
                    }
                }
            }

            // Reached when a stage hit index 0, including a body whose tags start at the very
            // beginning, since index 0 is never tested.
            return -1;
        }

        /// <summary>
        /// Saves the item's body as an HTML file through Redemption and returns where it went. The
        /// extension is forced to .htm, so "msg.tmp" becomes "msg.htm" and a name with no extension
        /// gains ".htm".
        /// </summary>
        public static string SaveEmailBody(Microsoft.Office.Interop.Outlook.MailItem mailItem,
                                           string path) {
            string emailPath = Path.ChangeExtension(path, "htm");
            SafeMailItem redemptionMailItem = new SafeMailItemClass();
            redemptionMailItem.Item = mailItem;
            redemptionMailItem.SaveAs(emailPath, Microsoft.Office.Interop.Outlook.OlSaveAsType.olHTML);
            return emailPath;
        }


        /// <summary>
        /// Keeps the part inside the last opening '&lt;' or '(' up to the first closing '&gt;' or
        /// ')', drops every space and lower-cases the result. A display name followed by a
        /// bracketed address yields just the bracketed address. Text with no brackets only loses
        /// its spaces, and a null argument throws.
        /// </summary>
        public static string ParseEmailAddress(string emailAddress) {
            // Parse the email address to get rid of the 'Name' part.
            StringBuilder emailAddr = new StringBuilder(emailAddress.Length);

            foreach (char type in emailAddress) {
                switch (type) {
                    case ' ': break;
                    case '>':
                    case ')': // Stop when we hit these.
                        return emailAddr.ToString().ToLower();
                    case '<': // Start over when we hit these.
                    case '(':
                        // An opening bracket discards everything gathered so far, so a display
                        // name before it never reaches the result.
                        emailAddr.Remove(0, emailAddr.Length);
                        break;
                    default: // While looking for the email addr.
                        emailAddr.Append(type);
                        break;
                }
            }

            return emailAddr.ToString().ToLower();
        }


        // Just balances out the ReferenceCount on them.
        public static void ReleaseComObjectFully(object o) {
            // Calls Marshal.ReleaseComObject until the runtime wrapper's reference count reaches
            // zero, so the wrapper drops its hold on the COM object whatever its count was. The
            // wrapper must not be used afterwards.
            try {
                int count = 0;
                do {
                    // InvalidCastException, which ReleaseComObject throws for an object that is
                    // not a COM wrapper, is ignored, as is NullReferenceException.
                    count = Marshal.ReleaseComObject(o);
                } while (count > 0);
            }
            catch (System.InvalidCastException) {
            }
            catch (System.NullReferenceException) {
            }
        }

        /// <summary>
        /// Reloads the preferences, then, if the web proxy is enabled, makes a proxy from the
        /// stored host and port the process-wide default for WebRequest. When the proxy is
        /// disabled, the existing default proxy is left as it is rather than cleared.
        /// </summary>
        public static void UpdateProxySettings() {
            ReloadPrefs();

            ZalraRio.TaceoPrefs settings = ZalraRio.TaceoPrefs.pSingle;
            if (settings.WebProxyEnabled) {
                WebProxy proxxy = new WebProxy(settings.WebProxyUri, settings.WebProxyPort);
                // Credentials are attached only for a non-empty user name, and the domain is added
                // only when it is non-empty. An empty user name leaves the proxy with no explicit
                // credentials.
                if (settings.WebProxyUsername != String.Empty) {
                    if (settings.WebProxyDomain == String.Empty) {
                        proxxy.Credentials = new NetworkCredential(
                                settings.WebProxyUsername,
                                settings.WebProxyPassword);
                    } else {
                        proxxy.Credentials = new NetworkCredential(
                                settings.WebProxyUsername,
                                settings.WebProxyPassword,
                                settings.WebProxyDomain);
                    }
                }
                // Setting DefaultWebProxy affects later WebRequest calls across the whole process,
                // not just requests made by this class.
                WebRequest.DefaultWebProxy = proxxy;
            }
        }

        /// <summary>
        /// Calls PrefMgr.ReloadPrefs first and then Reset on the four prefs classes.
        /// UpdateProxySettings runs this before it reads TaceoPrefs.pSingle.
        /// </summary>
        public static void ReloadPrefs() {
            ZalraRio.PrefMgr.ReloadPrefs();
            ZalraRio.TaceoPrefs.Reset();
            ZalraRio.TaceoLibPrefs.Reset();
            ZalraRio.TaceoCommandLibPrefs.Reset();
            AddinPrefs.Reset();
        }

        #region Private methods

        /// <summary>
        /// Assembles the HTML notice by appending Blather.String templates in a fixed order:
        /// preamble, title, sender, a rights table with From and Subject rows, the rights and
        /// timeline rows, then reading help, the reader list, the about text and the closing
        /// markup. The sender is trimmed and formatted into its templates, so a null sender throws.
        /// </summary>
        static string EmailMessageHtmlText(string fullName,
                                           string senderEmailAddress,
                                           Hashtable rights,
                                           int numAttachments,
                                           string subject) {
            StringBuilder messageString = new StringBuilder();

            // Add Meta tag for outlook/notes
            messageString.Append(
                Blather.String("OLAddinHtmlMessagePreHeader"));

            // Add Taceotags info
            messageString.Append(
                Blather.String("OLAddinHtmlMessageHeader"));

            // Add Body
            messageString.Append(
                Blather.String("OLAddinHtmlMessageStart"));

            // Add Title
            messageString.Append(
                Blather.String("OLAddinHtmlMessageTitle"));

            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // Add Taceotags info
            messageString.Append(string.Format(
                Blather.String("OLAddinHtmlMessageSender"), senderEmailAddress.Trim()));

            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // The From and Subject rows sit inside the rights table, which closes only after the
            // timeline rows. The templates must open and close the markup in this order.
            messageString.Append(Blather.String("OLAddinHtmlMessageRightsTableStart"));

            messageString.Append(String.Format(Blather.String("OLAddinHtmlMessageFrom"), senderEmailAddress.Trim()));

            messageString.Append(String.Format(Blather.String("OLAddinHtmlMessageSubject"), subject));

            // Add Rights Information
            bool isExportRight;

            // GetHtmlEmailRights must run before GetHtmlEmailUsersText, because the isExportRight
            // flag it sets decides which reader-list text is appended further down.
            messageString.Append(
                GetHtmlEmailRights(rights,
                out isExportRight));

            // Add Timeline Information
            messageString.Append(
                GetHtmlEmailTimelineRights(rights));

            // Close table and such
            //
            messageString.Append(
                Blather.String("OLAddinHtmlMessageRightsTableEnd"));

            // End RightsSection stuff
            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // Add how to read
            messageString.Append(
                Blather.String("OLAddinHtmlMessageHowToRead"));

            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // Add get taceo information
            messageString.Append(
                Blather.String("OLAddinHtmlMessageNewToTaceo"));

            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // Add who can read
            messageString.Append(GetHtmlEmailUsersText(isExportRight));

            // Add final info
            messageString.Append(
                Blather.String("OLAddinHtmlMessageAboutTaceo"));

            // Add space
            messageString.Append(
                Blather.String("OLAddinHtmlMessageSpaceLine"));

            // Add anti-theft info
            messageString.Append(
                Blather.String("OLAddinHtmlMessageAntiTheft"));

            // Stop html output
            messageString.Append(
                Blather.String("OLAddinHtmlMessageEnd"));

            return messageString.ToString();
        }

        /// <summary>
        /// Returns the strongest right only: export wins over print, and print wins over view. For
        /// example, both flags set yields the export text.
        /// </summary>
        static string GetRightsString(Hashtable rights) {
            if ((bool)rights["ExtractRights"]) {
                return "Export original files (or open message in Outlook)";
            }
            if ((bool)rights["PrintRights"]) {
                return "View and Print Files";
            }
            return "View Files";
        }

        /// <summary>
        /// Always starts with the view text, then appends print and export texts as their flags
        /// allow, so both flags set gives view, print and export together. isExportRight is true
        /// exactly when ExtractRights is set.
        /// </summary>
        static string GetHtmlEmailRights(Hashtable rights,
                                         out bool isExportRight) {
            isExportRight = false;

            StringBuilder messageString = new StringBuilder(
                    Blather.String("OLAddinHtmlMessageRightsView"));

            if ((bool)rights["PrintRights"]) {
                messageString.Append(Blather.String("OLAddinHtmlMessageRightsPrint"));
            }

            if ((bool)rights["ExtractRights"]) {
                isExportRight = true;
                messageString.Append(Blather.String("OLAddinHtmlMessageRightsExport"));
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Returns the timeline heading followed by the begin and/or end rows, or an empty string
        /// when neither Use flag is set. The Use flags are read first, so the date keys are needed
        /// only for the flags that are set.
        /// </summary>
        static string GetHtmlEmailTimelineRights(Hashtable rights) {
            StringBuilder messageString = new StringBuilder();

            if (!((bool)rights["UseStartDate"]) &&
                !((bool)rights["UseEndDate"])) {
                return String.Empty;
            }

            // Add time information
            messageString.Append(Blather.String("OLAddinHtmlMessageTimeline"));

            // write out date information strings
            //
            string dateString, startDate, endDate;

            // Each date is rendered as the short date, a space and the short time in the current
            // culture, then formatted into the access template at its {0} placeholder.
            if (((bool)rights["UseStartDate"]) && !((bool)rights["UseEndDate"])) {
                dateString = ((DateTime)rights["StartDate"]).ToShortDateString() + " "
                                + ((DateTime)rights["StartDate"]).ToShortTimeString();

                messageString.Append(string.Format(Blather.String("OLAddinMessageHtmlAccessBegin"), dateString));
            }
            else if (!((bool)rights["UseStartDate"]) && ((bool)rights["UseEndDate"])) {
                dateString = ((DateTime)rights["EndDate"]).ToShortDateString() + " "
                                + ((DateTime)rights["EndDate"]).ToShortTimeString();

                messageString.AppendFormat(string.Format(Blather.String("OLAddinHtmlMessageAccessEnd"), dateString));
            }
            else if (((bool)rights["UseStartDate"]) && ((bool)rights["UseEndDate"])) {
                startDate = ((DateTime)rights["StartDate"]).ToShortDateString() + " "
                                + ((DateTime)rights["StartDate"]).ToShortTimeString();

                messageString.Append(
                    string.Format(Blather.String("OLAddinMessageHtmlAccessBegin"), startDate));

                // The OLAddinHtmlMessageTrTd text is inserted only when both dates appear,
                // separating the begin row from the end row.
                messageString.Append(Blather.String("OLAddinHtmlMessageTrTd"));
                endDate = ((DateTime)rights["EndDate"]).ToShortDateString() + " "
                                + ((DateTime)rights["EndDate"]).ToShortTimeString();

                messageString.AppendFormat(
                    string.Format(Blather.String("OLAddinHtmlMessageAccessEnd"), endDate));

            }

            return messageString.ToString();
        }

        /// <summary>
        /// Without the export right, one text addressed to all mail clients is used. With it, the
        /// Outlook-users text is followed by the other-users text.
        /// </summary>
        static string GetHtmlEmailUsersText(bool isExportRight) {
            StringBuilder messageString = new StringBuilder();

            if (!isExportRight) {
                messageString.Append(
                    Blather.String("OLAddinHtmlMessageAllEmailClients"));
            }
            else {
                messageString.Append(
                    Blather.String("OLAddinHtmlMessageOutlookUsers"));

                messageString.Append(
                    Blather.String("OLAddinHtmlMessageOtherUsers"));
            }

            return messageString.ToString();
        }

        #endregion
    }
}
