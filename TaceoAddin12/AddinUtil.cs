/*
 * Static helpers for an Outlook add-in. They build the notice text sent with a mail item, which
 * describes view, print and export rights and an optional access window. They also read sender,
 * recipient and attachment data from an Outlook MailItem, and rewrite a mail item that has been
 * saved to disk as HTML. The message builders take their fixed text from Blather.String keys, fill
 * in the sender, subject, rights and dates, and leave the rights and timeline fragments to the
 * private helpers near the end. SetAuthor and FixDates each read the whole file into one string,
 * edit that string, and write it back to the same path. The preference methods reset shared
 * preference singletons, and UpdateProxySettings can also replace the process-wide default web
 * proxy.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Net;
using ZalraRio;
using Microsoft.Office.Interop.Outlook;
using TaceoAddin;

namespace TaceoAddin12
{
    /// <summary>
    /// Helper methods for the Outlook add-in.
    /// </summary>
    public class AddinUtil
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddinUtil"/> class.
        /// </summary>
        public AddinUtil()
        {
        }

        public static string EmailMessageLink(string senderEmailAddr)
        {
            string link = "<p> <a href = ";
            link += '"';
            link += Blather.String("OLAddinReferralURL");
            link += senderEmailAddr;
            link += '"';
            link += "> Get Taceo! </a> </p>";
            return link;
        }

        /// <summary>
        /// Concatenates the HTML notice in a fixed order: preheader, header, title, sender line,
        /// then a rights table holding the From, Subject, rights rows and timeline rows, then the
        /// reading, introduction, user, about and anti-theft sections. fullName, view and
        /// numAttachments are accepted but do not appear in the output; view rights are always
        /// listed.
        /// </summary>
        public static string EmailMessageHtmlBody(string fullName, string senderEmailAddress, bool useStart, DateTime start,
                                                   bool useEnd, DateTime end, bool view, bool print, bool export, int numAttachments,
                                                   string subject)
        {
            StringBuilder sbBody = new StringBuilder();

            sbBody.Append(Blather.String("OL2007AddinHtmlMessagePreHeader"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageHeader"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageStart"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageTitle"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            // The sender address is trimmed before it is placed into both the Sender and the From
            // format strings. A null address throws here.
            sbBody.Append(String.Format(Blather.String("OL2007AddinHtmlMessageSender"), senderEmailAddress.Trim()));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageRightsTableStart"));
            sbBody.Append(String.Format(Blather.String("OL2007AddinHtmlMessageFrom"), senderEmailAddress.Trim()));
            sbBody.Append(String.Format(Blather.String("OL2007AddinHtmlMessageSubject"), subject));
            // The rights rows and the timeline rows must stay between the RightsTableStart and
            // RightsTableEnd fragments so that they render inside the same table.
            sbBody.Append(GetHtmlEmailRights(print, export));
            sbBody.Append(GetHtmlEmailTimelineRights(useStart, start, useEnd, end));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageRightsTableEnd"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageHowToRead"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageNewToTaceo"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            // When export is allowed, the export flag switches this section to Outlook-user and
            // other-client text; otherwise it uses one all-clients paragraph.
            sbBody.Append(GetHtmlEmailUsersText(export));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageAboutTaceo"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageSpaceLine"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageAntiTheft"));
            sbBody.Append(Blather.String("OL2007AddinHtmlMessageEnd"));

            return sbBody.ToString();
        }


        /// <summary>
        /// Plain-text counterpart of EmailMessageHtmlBody: header, two blank lines, a From line, a
        /// Rights line, an optional access-window line, two blank lines and a slogan, built in a
        /// StringWriter. fullName and numAttachments are not used.
        /// </summary>
        public static string EmailMessagePlainText(string fullName, string senderEmailAddress,
                                                   bool useStart, DateTime start,
                                                   bool useEnd, DateTime end, bool view, bool print, bool export,
                                                   int numAttachments)
        {
            TextWriter message = new StringWriter();

            message.WriteLine(Blather.String("OLAddinMessageHeader").Trim());
            message.WriteLine();
            message.WriteLine();
            // The trimmed template is used as a composite format string, with the trimmed sender
            // address as argument {0}.
            message.WriteLine(Blather.String("OLAddinMessageFrom").Trim(), senderEmailAddress.Trim());
            // The rights phrase from GetRightsString is passed as an extra argument to
            // Blather.String, and the result is trimmed.
            message.WriteLine(Blather.String("OLAddinMessageRights", GetRightsString(view, print, export)).Trim());
            // Exactly one of three line shapes is written, depending on which dates are enabled.
            // With neither flag set, no access-window line appears. With both set, the two parts
            // are joined with a comma and three spaces, e.g. "… 1/2/2024 9:00 AM,   … 1/9/2024
            // 5:00 PM". Date and time use the current culture's short formats.
            if (useStart && !useEnd)
            {
                message.WriteLine(Blather.String("OLAddinMessageRightsBegin") + " " + start.ToShortDateString()
                                  + " " + start.ToShortTimeString());
            }
            else if (!useStart && useEnd)
            {
                message.WriteLine(Blather.String("OLAddinMessageRightsEnd") + " " + end.ToShortDateString() + " "
                                  + end.ToShortTimeString());
            }
            else if (useStart && useEnd)
            {
                message.WriteLine(Blather.String("OLAddinMessageRightsBegin") + " " + start.ToShortDateString()
                                  + " " + start.ToShortTimeString() + ",   "
                                  + Blather.String("OLAddinMessageRightsEnd") + " " + end.ToShortDateString() + " "
                                  + end.ToShortTimeString());
            }
            message.WriteLine();
            message.WriteLine();
            message.WriteLine(Blather.String("OLAddinMessageSlogan").Trim());

            return message.ToString();
        }

        /// <summary>
        /// Inserts author after the first exact-case "&lt;B&gt;From:&lt;/B&gt; " marker in the file
        /// at emailPath and rewrites the file. The text that was already there is kept after the
        /// inserted name. If the marker is absent, the file is read but not written.
        /// </summary>
        public static void SetAuthor(string emailPath, string author)
        {
            StreamReader sr = null;
            StreamWriter sw = null;
            string messageHtml = String.Empty;
            try {
                sr = new StreamReader(emailPath);
                messageHtml = sr.ReadToEnd();
            }
            finally {
                if (sr != null)
                    sr.Close();
            }

            // The search is ordinal and case-sensitive, so "<b>From:</b>" written in lowercase
            // tags is not matched.
            int iFrom = messageHtml.IndexOf("<B>From:</B> ");
            if (iFrom < 0)
                return;
            // The marker is 13 characters long, so adding 12 moves to its trailing space. The
            // prefix therefore ends at "</B>", and the remainder resumes after that space. For
            // example, "<B>From:</B> Old" becomes "<B>From:</B>" + author + " Old".
            iFrom += 12;
            string Message = messageHtml.Substring(0, iFrom);
            Message += author;
            Message += " ";
            Message += messageHtml.Substring(iFrom + 1);

            try {
                sw = new StreamWriter(emailPath);
                sw.Write(Message);
            }
            finally {
                if (sw != null)
                    sw.Close();
            }

        }

        /// <summary>
        /// Overwrites the first weekday, month, day, year and time after "Sent:" in the file with
        /// the current local date and time. It rewrites the file only when a "day" or "DAY" occurs
        /// before the first "To:". Each step finds its field by scanning forward from the position
        /// left by the previous step, so the steps depend on this order.
        /// </summary>
        public static void FixDates(string emailPath)
        {
            //Reads file into a string
            StreamReader sr = null;
            string Message = String.Empty;
            try {
                sr = new StreamReader(emailPath);
                Message = sr.ReadToEnd();
            }
            finally {
                if (sr != null)
                    sr.Close();
            }

            // Every replaced field comes from this single reading of the local clock, not from the
            // date already in the message.
            DateTime dtReadable = System.DateTime.Now;

            // The search is case-insensitive on a lowered copy. The lowered string has the same
            // length, so the index can be used on Message. If "Sent:" is missing, an
            // ApplicationException is thrown before any change.
            int iSent = Message.ToLower().IndexOf("sent:");
            if (iSent < 0)
                throw new ApplicationException("sent was not found in message body");

            // Leave the message alone unless a day name comes before the "To:" field.
            int iDayLower = Message.IndexOf("day");
            int iDayUpper = Message.IndexOf("DAY");
            // Takes the earlier of the two matches, or whichever one exists. The result is -1 only
            // if neither "day" nor "DAY" occurs.
            int iDay = (iDayLower < 0) ? iDayUpper : ((iDayUpper < 0) ? iDayLower : Math.Min(iDayLower, iDayUpper));
            int iTo = Message.IndexOf("To:");
            // If "To:" is absent, iTo is -1, so any match satisfies iDay >= iTo and the file is
            // left untouched.
            bool isFixed = iDay < 0 || iDay >= iTo;
            if (isFixed)
                return;

            // From here on, iSent points at the lowercase "day" that ends the weekday name after
            // "Sent:".
            iSent = Message.IndexOf("day", iSent);

            // The letter before "day" identifies the name: 'n' for Monday/Sunday, 'i' for Friday
            // and 'r' for Saturday. The others (Tuesday, Wednesday, Thursday) all end in "sday"
            // and fall through to the inner switch.
            switch (Message[iSent - 1].ToString().ToLower())  //Last char before "day"
            {
                //Monday and Sunday
                case "n":
                    iSent -= 3;
                    Message = Message.Remove(iSent, 6);
                    Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                    iSent += 6;
                    break;
                //Friday
                case "i":
                    iSent -= 3;
                    Message = Message.Remove(iSent, 6);
                    Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                    iSent += 6;
                    break;
                //Saturday
                case "r":
                    // For Saturday, "day" starts 5 characters after "Satur", so the code steps
                    // back 5 and removes all 8 letters before inserting the current DayOfWeek
                    // name.
                    iSent -= 5;
                    Message = Message.Remove(iSent, 8);
                    Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                    iSent += 8;
                    break;
                default:
                    // The character 4 before "day" tells the remaining names apart: 'T' in
                    // "Tuesday", 'd' in "Wednesday"; anything else, such as 'h' in "Thursday", is
                    // treated as Thursday.
                    switch (Message[iSent - 4].ToString().ToLower())
                    {
                        //Tuesday
                        case "t":
                            iSent -= 4;
                            Message = Message.Remove(iSent, 7);
                            Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                            // Each branch moves the search start by a fixed count tied to the
                            // removed name, not to the length of the inserted name. The month
                            // search below begins from that position.
                            iSent += 4;
                            break;
                        //Wednesday
                        case "d":
                            iSent -= 6;
                            Message = Message.Remove(iSent, 9);
                            Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                            iSent += 6;
                            break;
                        //Thursday
                        default:
                            iSent -= 5;
                            Message = Message.Remove(iSent, 8);
                            Message = Message.Insert(iSent, dtReadable.DayOfWeek.ToString());
                            iSent += 8;
                            break;
                    }
                    break;
            }
            string sMonth = "";
            // Maps the current month number to an English month name. This does not depend on the
            // culture, unlike the ToShort* formats used elsewhere.
            switch (dtReadable.Month)
            {
                case 1:
                    sMonth = "January";
                    break;
                case 2:
                    sMonth = "February";
                    break;
                case 3:
                    sMonth = "March";
                    break;
                case 4:
                    sMonth = "April";
                    break;
                case 5:
                    sMonth = "May";
                    break;
                case 6:
                    sMonth = "June";
                    break;
                case 7:
                    sMonth = "July";
                    break;
                case 8:
                    sMonth = "August";
                    break;
                case 9:
                    sMonth = "September";
                    break;
                case 10:
                    sMonth = "October";
                    break;
                case 11:
                    sMonth = "November";
                    break;
                case 12:
                    sMonth = "December";
                    break;
            }

            char[] Months = {'J', 'A', 'M', 'S', 'O', 'N', 'D', 'F'};
            // Finds the next uppercase month initial. Lowercase letters are not in the set, so
            // only a capitalised month name is found.
            iSent = Message.IndexOfAny(Months, iSent);
            switch (Message[iSent].ToString().ToLower())
            {
                //February
                case "f":
                    Message = Message.Remove(iSent, 8);
                    Message = Message.Insert(iSent, sMonth);
                    iSent += sMonth.Length;
                    break;
                //September
                case "s":
                    Message = Message.Remove(iSent, 9);
                    Message = Message.Insert(iSent, sMonth);
                    iSent += sMonth.Length;
                    break;
                //October
                case "o":
                    Message = Message.Remove(iSent, 7);
                    Message = Message.Insert(iSent, sMonth);
                    iSent += sMonth.Length;
                    break;
                //November
                case "n":
                    Message = Message.Remove(iSent, 8);
                    Message = Message.Insert(iSent, sMonth);
                    iSent += sMonth.Length;
                    break;
                //December
                case "d":
                    Message = Message.Remove(iSent, 8);
                    Message = Message.Insert(iSent, sMonth);
                    iSent += sMonth.Length;
                    break;
                //January, June, July
                case "j":
                    // Names starting with J are told apart by their fourth letter: "June" has 'e',
                    // "July" has 'y', and "January" has 'u'. If a J word matches none of these,
                    // nothing is replaced.
                    switch (Message[iSent + 3].ToString().ToLower())
                    {
                        //June
                        case "e":
                            Message = Message.Remove(iSent, 4);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                        //July
                        case "y":
                            Message = Message.Remove(iSent, 4);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                        //January
                        case "u":
                            Message = Message.Remove(iSent, 7);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                    }
                    break;
                //April and August
                case "a":
                    // The second letter separates "April" ('p') from "August" ('u'). The removal
                    // length matches the old name, 5 or 6.
                    switch (Message[iSent + 1].ToString().ToLower())
                    {
                        //April
                        case "p":
                            Message = Message.Remove(iSent, 5);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                        //August
                        case "u":
                            Message = Message.Remove(iSent, 6);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                    }
                    break;
                //May and March
                case "m":
                    // The third letter separates "May" ('y') from "March" ('r').
                    switch (Message[iSent + 2].ToString().ToLower())
                    {
                        //May
                        case "y":
                            Message = Message.Remove(iSent, 3);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                        //March
                        case "r":
                            Message = Message.Remove(iSent, 5);
                            Message = Message.Insert(iSent, sMonth);
                            iSent += sMonth.Length;
                            break;
                    }
                    break;
            }

            char[] Number = {'1', '2', '3', '4', '5', '6', '7', '8', '9', '0'};
            iSent = Message.IndexOfAny(Number, iSent);
            // The day of the month is taken as the next two characters starting at the first
            // digit, e.g. "05" or "15". It is replaced by the current day without padding, so 5
            // becomes "5".
            Message = Message.Remove(iSent, 2);
            Message = Message.Insert(iSent, dtReadable.Day.ToString());
            iSent += 2;

            iSent = Message.IndexOfAny(Number, iSent);
            // The year is the next four characters starting at the next digit after the day.
            Message = Message.Remove(iSent, 4);
            Message = Message.Insert(iSent, dtReadable.Year.ToString());

            iSent += 4;
            bool isPM = false;

            iSent = Message.IndexOfAny(Number, iSent);
            // The old time starts at the next digit. Four characters are removed when the fifth is
            // a colon, otherwise five. For example, "10:30" has '0' at offset 4, so five are
            // removed.
            if (Message[iSent + 4] == ':')
                Message = Message.Remove(iSent, 4);
            else
                Message = Message.Remove(iSent, 5);

            int iHour = dtReadable.Hour;
            // Converts to a 12-hour clock. Hours 12–23 set PM and 13–23 subtract 12, so 14:05
            // becomes "2:05" PM. Hour 0 stays 0 and is marked AM.
            if (iHour >= 12)
            {
                if (iHour > 12)
                    iHour -= 12;
                isPM = true;
            }
            string minute = dtReadable.Minute.ToString();
            // Pads minutes to two digits, so 7 becomes "07".
            if (dtReadable.Minute < 10)
                minute = "0" + minute;

            string time = iHour.ToString() + ":" + minute;

            Message = Message.Insert(iSent, time);
            iSent += time.Length;

            char[] amPM = {'M', 'm'};
            // Finds the 'M' of the existing AM/PM marker and replaces it together with the
            // character before it.
            iSent = Message.IndexOfAny(amPM, iSent);
            if (isPM)
            {
                Message = Message.Remove(iSent - 1, 2);
                Message = Message.Insert(iSent - 1, "PM");
            }
            else
            {
                Message = Message.Remove(iSent - 1, 2);
                Message = Message.Insert(iSent - 1, "AM");
            }


            // The edited string replaces the whole file at the same path.
            StreamWriter sw = null;
            try {
                sw = new StreamWriter(emailPath);
                sw.Write(Message);
            }
            finally {
                if (sw != null)
                    sw.Close();
            }
        }


        /// <summary>
        /// Collects To and CC addresses; BCC entries are skipped. Exchange user entries go through
        /// ParseExchangeAddress, and other entries use Address as is. When no address can be
        /// produced, the recipient's display name is appended to the caller's BadAddresses list,
        /// which is not cleared first.
        /// </summary>
        public static IList GetRecipients(MailItem mailItem, ArrayList BadAddresses)
        {
            DebugLog.BeginMethodEntry("Utility.GetRecipients ()");
            ArrayList recipientList = new ArrayList();

            // The cast to the _MailItem interface is used to reach Recipients on the interop
            // object.
            foreach (Recipient recipient in ((_MailItem) mailItem).Recipients)
            {
                OlMailRecipientType recipientType = (OlMailRecipientType) recipient.Type;
                if (recipientType == OlMailRecipientType.olTo || recipientType == OlMailRecipientType.olCC)
                {
                    // For Exchange entries, a null from ParseExchangeAddress means Exchange
                    // support is off in preferences, so the recipient counts as bad.
                    if (recipient.AddressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry)
                    {
                        string exchangeAddress = ParseExchangeAddress(recipient.Address);
                        if (exchangeAddress != null)
                            recipientList.Add(exchangeAddress);
                        else
                            BadAddresses.Add(recipient.Name);
                    }
                    else
                    {
                        string emailAddress = recipient.Address;
                        if (emailAddress != null)
                            recipientList.Add(emailAddress);
                        else
                            BadAddresses.Add(recipient.Name);
                    }
                }
            }

            DebugLog.EndMethodEntry();
            return recipientList;
        }


        /// <summary>
        /// Same walk as GetRecipients but keeps only BCC recipients, with the same Exchange
        /// handling and BadAddresses reporting.
        /// </summary>
        public static IList GetBCCRecipients(MailItem mailItem, ArrayList BadAddresses)
        {
            DebugLog.BeginMethodEntry("Utility.GetBCCRecipients ()");

            ArrayList recipientList = new ArrayList();

            foreach (Recipient recipient in ((_MailItem) mailItem).Recipients)
            {
                if (recipient.Type == (int) OlMailRecipientType.olBCC)
                {
                    if (recipient.AddressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry)
                    {
                        string exchangeAddress = ParseExchangeAddress(recipient.Address);
                        if (exchangeAddress != null)
                            recipientList.Add(exchangeAddress);
                        else
                            BadAddresses.Add(recipient.Name);
                    }
                    else
                    {
                        string emailAddress = recipient.Address;
                        if (emailAddress != null)
                            recipientList.Add(emailAddress);
                        else
                            BadAddresses.Add(recipient.Name);
                    }
                }
            }

            DebugLog.EndMethodEntry();
            return recipientList;
        }


        /// <summary>
        /// Returns the SMTP address of the account the item will be sent with. The debug log entry
        /// and exit are both written before the account is read.
        /// </summary>
        public static string GetSenderAddress(MailItem mailItem)
        {
            DebugLog.BeginMethodEntry("Utility.GetSenderAddress ()");
            DebugLog.EndMethodEntry();

            Account acct = ((_MailItem) mailItem).SendUsingAccount;
            return acct.SmtpAddress;
        }

        /// <summary>
        /// Returns the UserName of the sending account, read the same way as GetSenderAddress.
        /// </summary>
        public static string GetSenderName(MailItem mailItem)
        {
            DebugLog.BeginMethodEntry("Utility.GetSenderName ()");
            DebugLog.EndMethodEntry();

            Account acct = ((_MailItem) mailItem).SendUsingAccount;
            return acct.UserName;
        }


        /// <summary>
        /// By-reference attachments return their stored path. Embedded, OLE and by-value
        /// attachments are first saved into the temp folder under their bare file name, and that
        /// path is returned. Any other type returns an empty string.
        /// </summary>
        public static string GetAttachmentPath(Attachment attachment)
        {
            switch (attachment.Type)
            {
                case OlAttachmentType.olByReference:
                    return attachment.PathName;
                case OlAttachmentType.olEmbeddeditem:
                case OlAttachmentType.olOLE:
                case OlAttachmentType.olByValue:
                    string tempDir = System.IO.Path.GetTempPath();
                    // GetFileName removes any directory part from the attachment's name, so
                    // "a\\b.txt" is saved as "b.txt".
                    string attachmentPath = tempDir + System.IO.Path.GetFileName(attachment.FileName);
                    string attachmentDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(attachmentPath));
                    // The fully resolved folder of the target must equal the temp folder, compared
                    // without case and ignoring trailing backslashes. Otherwise an
                    // ArgumentException is thrown before anything is written.
                    if (attachmentDir == null ||
                        !String.Equals(attachmentDir.TrimEnd('\\'), System.IO.Path.GetFullPath(tempDir).TrimEnd('\\'),
                                       StringComparison.OrdinalIgnoreCase))
                        throw new ArgumentException("Invalid attachment file name: " + attachment.FileName);
                    attachment.SaveAsFile(attachmentPath);
                    return attachmentPath;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the TELVILIO subfolder of the temp path, with a trailing backslash, and creates
        /// the folder if it does not exist.
        /// </summary>
        public static string GetTempECCPath()
        {
            string eccPath = System.IO.Path.GetTempPath() + "TELVILIO\\";
            if (!Directory.Exists(eccPath))
                Directory.CreateDirectory(eccPath);
            return eccPath;
        }

        private static ArrayList MakeRecipientList(string addresses)
        {
            // parse email addresses
            int insertPoint = 0;
            int charPoint = 1;

            ArrayList recipientList = new ArrayList();
            while (charPoint < addresses.Length)
            {
                while (addresses[charPoint] != ';')
                    charPoint++;

                recipientList.Add(addresses.Substring(insertPoint, charPoint - insertPoint - 1));
                insertPoint++;
                charPoint++;
            }
            return new ArrayList();
        }

        /// <summary>
        /// Turns an Exchange address into an inbox name. It returns null when Exchange use is
        /// turned off, returns the input unchanged when it has no '=', and otherwise keeps the text
        /// after the last '=' and appends the configured ExchangeExtention. For example,
        /// "/o=Org/cn=user1" becomes "user1" plus the extension.
        /// </summary>
        private static string ParseExchangeAddress(string exchangeAddress)
        {
            if (!ZalraRio.TaceoLibPrefs.pSingle.UseExchange) return null;

            int pos = exchangeAddress.LastIndexOf("=");
            if (pos < 0) return exchangeAddress;

            // Steps past the '=' so that only the name after it is kept.
            pos++; // don't need the initial '='
            string inboxName = exchangeAddress.Remove(0, pos);
            inboxName += ZalraRio.TaceoLibPrefs.pSingle.ExchangeExtention;

            return inboxName;
        }

        /// <summary>
        /// Searches backwards for an insertion index, passing through several stages. It finds the
        /// last "&lt;/html&gt;", then the last "&lt;/body&gt;" before it, then the last
        /// "&lt;/div&gt;" before that, then a "&lt;p" before that. Finally it finds the next
        /// "&lt;p" further back and returns the index just before it. Each stage resumes where the
        /// previous one stopped, and the tag comparisons ignore case.
        /// </summary>
        public static int ParseInsertPoint(string body)
        {
            int iInsert = body.Length - 1;
            for (; iInsert > 0; iInsert--) {
                if (body[iInsert] == '<' && body.Substring(iInsert, 7).ToLower() == "</html>")
                    break;
            }
            if (iInsert != 0) {
                // found html
                for (; iInsert > 0; iInsert--) {
                    if (body[iInsert] == '<' && body.Substring(iInsert, 7).ToLower() == "</body>")
                        break;
                }
            }

            if (iInsert != 0) {
                // found body
                for (; iInsert > 0; iInsert--) {
                    if (body[iInsert] == '<' && body.Substring(iInsert, 6).ToLower() == "</div>")
                        break;
                }
            }

            if (iInsert != 0) {
                // found div
                for (; iInsert > 0; iInsert--) {
                    // Stepping back one character here makes the final loop skip this "<p". The
                    // returned index therefore sits before the second-to-last paragraph opening
                    // found in this search, not the last.
                    if (body[iInsert] == '<' && body.Substring(iInsert, 2).ToLower() == "<p") {
                        iInsert--;
                        break;
                    }
                }
            }

            // look for <p to insert after
            if (iInsert != 0) {
                for (; iInsert > 0; iInsert--) {
                    if (body[iInsert] == '<' && body.Substring(iInsert, 2).ToLower() == "<p")
                        return iInsert - 1;
                }
            }

            // Returned when any stage reaches index 0 or the body is empty. Index 0 itself is
            // never tested as a tag start.
            return -1;
        }

        /// <summary>
        /// Saves the item as HTML to the given path with its extension changed to "htm", and
        /// returns that new path.
        /// </summary>
        public static string SaveEmailBody(MailItem mailItem, string path)
        {
            string emailBodyPath = Path.ChangeExtension(path, "htm");
            ((_MailItem) mailItem).SaveAs(emailBodyPath, OlSaveAsType.olHTML);

            return emailBodyPath;
        }

        public static string ParseEmailAddress(string emailAddress)
        {
            StringBuilder sb = new StringBuilder(emailAddress.Length);
            foreach (char c in emailAddress) {
                switch (c) {
                    case ' ':
                        continue;   //if there are spaces cut'em out
                    case '>':
                    case ')':
                        return sb.ToString().ToLower();   //end of the bracketed address
                    case '<':
                    case '(':
                        // Discards the display-name text collected so far, so that only the
                        // bracketed part is returned.
                        sb.Remove(0, sb.Length);   //remove the email address string.  We'll get the address using the '<' and '>'
                        continue;
                    default:
                        sb.Append(c); //else if we found a real character then Append it
                        break;
                }
            }
            return sb.ToString().ToLower();
        }

        /// <summary>
        /// Completely releases a COM object
        /// </summary>
        public static void ReleaseComObjectFully(object o)
        {
            // Calls ReleaseComObject until the reference count it returns reaches zero, so one
            // call drops every runtime-callable-wrapper reference. InvalidCastException and
            // NullReferenceException are swallowed; other exceptions propagate.
            try {
                int k = 0;
                do {
                    k = System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
                } while (k > 0);
            }
            catch (InvalidCastException) {}
            catch (NullReferenceException) {}
        }

        /// <summary>
        /// Reloads preferences first, so that the proxy values are read fresh, then applies them.
        /// </summary>
        public static void UpdateProxySettings()
        {
            ReloadPrefs();

            // init globals so we don't go reload prefs for each email address
            ZalraRio.TaceoPrefs prefs = ZalraRio.TaceoPrefs.pSingle;

            // When the proxy is disabled, nothing is assigned and any existing default proxy stays
            // in place.
            if (prefs.WebProxyEnabled) {
                WebProxy webProxy = new WebProxy(prefs.WebProxyUri, prefs.WebProxyPort);
                // Credentials are attached only when a user name is set. The domain is passed only
                // when it is non-empty.
                if (prefs.WebProxyUsername != String.Empty) {
                    if (prefs.WebProxyDomain == String.Empty)
                        webProxy.Credentials = new NetworkCredential(prefs.WebProxyUsername, prefs.WebProxyPassword);
                    else
                        webProxy.Credentials = new NetworkCredential(prefs.WebProxyUsername, prefs.WebProxyPassword,
                                                                     prefs.WebProxyDomain);
                }
                // Sets the default proxy for every later WebRequest in the process, not just this
                // add-in's requests.
                WebRequest.DefaultWebProxy = webProxy;
            }
        }

        /// <summary>
        /// Reloads the stored preferences through PrefMgr and then resets the four preference
        /// classes, in that order.
        /// </summary>
        public static void ReloadPrefs()
        {
            PrefMgr.ReloadPrefs();
            ZalraRio.TaceoPrefs.Reset();
            ZalraRio.TaceoLibPrefs.Reset();
            ZalraRio.TaceoCommandLibPrefs.Reset();
            TaceoAddin.AddinPrefs.Reset();
        }

        /// <summary>
        /// Export takes precedence over print, and print over view-only. The view argument does not
        /// change the result.
        /// </summary>
        private static string GetRightsString(bool view, bool print, bool export)
        {
            if (export)
                return "Export original files (or open message in Outlook)";
            else if (print)
                return "View and Print Files";
            return "View Files";
        }

        /// <summary>
        /// The view row is always present. The print and export rows are appended independently, so
        /// export without print lists view and export only.
        /// </summary>
        private static string GetHtmlEmailRights(bool print, bool export)
        {
            StringBuilder sb = new StringBuilder(Blather.String("OL2007AddinHtmlMessageRightsView"));
            if (print) sb.Append(Blather.String("OL2007AddinHtmlMessageRightsPrint"));
            if (export) sb.Append(Blather.String("OL2007AddinHtmlMessageRightsExport"));

            return sb.ToString();
        }

        /// <summary>
        /// Builds the timeline rows of the rights table. With both dates set, it writes a begin
        /// row, a row separator and an end row; otherwise it writes the single row that applies.
        /// Dates use the short date and time formats.
        /// </summary>
        private static string GetHtmlEmailTimelineRights(bool useStart, DateTime start, bool useEnd, DateTime end)
        {
            StringBuilder sb = new StringBuilder();
            // Returns before the timeline heading is appended, so a message with no access window
            // has no timeline rows at all.
            if (!useStart && !useEnd) return string.Empty; // not enabled or no start time

            // rights are available during some time period
            sb.Append(Blather.String("OL2007AddinHtmlMessageTimeline"));

            // this time period has a start and end
            if (useStart && useEnd)
            {
                sb.Append(String.Format(Blather.String("OL2007AddinMessageHtmlAccessBegin"),
                                        String.Format("{0} {1}", start.ToShortDateString(), start.ToShortTimeString())));
                sb.Append(Blather.String("OL2007AddinHtmlMessageTrTd"));
                sb.Append(String.Format(Blather.String("OL2007AddinHtmlMessageAccessEnd"),
                                        String.Format("{0} {1}", end.ToShortDateString(), end.ToShortTimeString())));
            }
            // just has a start
            else if (useStart)
            {
                String formattedStartDate = String.Format("{0} {1}", start.ToShortDateString(), start.ToShortTimeString());
                sb.Append(String.Format(Blather.String("OL2007AddinMessageHtmlAccessBegin"), formattedStartDate));
            }
            // just has an end
            else
            {
                String formattedEndDate = String.Format("{0} {1}", end.ToShortDateString(), end.ToShortTimeString());
                sb.AppendFormat(String.Format(Blather.String("OL2007AddinHtmlMessageAccessEnd"), formattedEndDate));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Chooses the client instructions: separate Outlook and other-client sections when export
        /// is allowed, or one all-clients section otherwise.
        /// </summary>
        private static string GetHtmlEmailUsersText(bool export)
        {
            StringBuilder sb = new StringBuilder();
            if (export)
            {
                sb.Append(Blather.String("OL2007AddinHtmlMessageOutlookUsers"));
                sb.Append(Blather.String("OL2007AddinHtmlMessageOtherUsers"));
            }
            else
            {
                sb.Append(Blather.String("OL2007AddinHtmlMessageAllEmailClients"));
            }
            return sb.ToString();
        }
    }
}
