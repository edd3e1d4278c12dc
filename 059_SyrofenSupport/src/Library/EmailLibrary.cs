/*
 * Two ways to send mail, both reporting success as a bool instead of throwing. One sends a
 * ready-made message through a given client. The other builds the message from strings, splitting
 * semicolon-separated recipient lists, and sends it through a new SmtpClient pointed at the given
 * host. Any exception from building or sending yields false.
 */
using System;
using System.Net.Mail;

namespace Syrofen.Support.Library
{
    public static class EmailLibrary
    {

        #region "Public Interface"

        public static bool SendEmail(System.Net.Mail.SmtpClient client,
            MailMessage message)
        {
            bool results = true;

            // A null client or message returns false without any send being tried.
            if (client == null)
                return false;

            if (message == null)
                return false;

            try
            {
                client.Send(message);
                results = true;
            }
            catch
            {
                results = false;
            }

            return results;
        }

        /// <summary>
        /// Sends the email. The cc address is an optional field.
        /// </summary>
        public static bool SendEmail(
            string emailHost,
            string subject,
            string messageBody,
            string fromAddress,
            string toAddress,
            string ccAddress)
        {
            bool results = true;

            // A null host, sender or recipient list returns false, while a null subject or body is
            // replaced with an empty string.
            if (emailHost == null)
                return false;

            if (fromAddress == null)
                return false;

            if (toAddress == null)
                return false;

            if (subject == null)
                subject = string.Empty;

            if (messageBody == null)
                messageBody = string.Empty;

            try
            {
                MailMessage message = new MailMessage();
                System.Net.Mail.SmtpClient client = new SmtpClient();

                message.From = new MailAddress(fromAddress);
                // Each list entry is trimmed and empty entries are skipped, so "a; ;b" adds two
                // recipients and a blank list adds none.
                if (toAddress.Trim().Length > 0)
                {
                    string[] toString = toAddress.Split(';');
                    foreach (string sToAddress in toString)
                    {
                        if (sToAddress.Trim().Length > 0)
                            message.To.Add(new MailAddress(sToAddress.Trim()));
                    }
                }

                // The cc list is optional: null or whitespace skips it.
                if (ccAddress != null && ccAddress.Trim().Length > 0)
                {
                    string[] ccString = ccAddress.Split(';');
                    foreach (string scSToAddress in ccString)
                    {
                        if (scSToAddress.Trim().Length > 0)
                            message.CC.Add(new MailAddress(scSToAddress.Trim()));
                    }
                }

                message.Subject = subject;
                message.Body = messageBody;

                client.Host = emailHost;
                client.Send(message);
            }
            catch
            {
                // A malformed address makes the MailAddress constructor throw, which lands here,
                // as does a failed send.
                results = false;
            }

            return results;
        }

        #endregion

    }
}
