// The framework's mailer: System.Net.Mail's SmtpClient, delivered as web.config's mailSettings say.
using System;
using System.IO;
using System.Net.Mail;
using framework_business;

namespace framework_library
{
    public static class communication
    {
        /// <summary>
        /// Returns true once the message is handed to the SMTP client; any exception, including a
        /// bad address or a failed connection, is logged with no user and turned into false, so
        /// callers must check the result.
        /// </summary>
        public static bool SendAnEmail(oEmail email, string subject)
        {
            try
            {
                // SmtpClient with no arguments takes host, port and delivery method from
                // configuration; a null subject is sent as empty.
                using (MailMessage message = new MailMessage(email.fromAddress, email.toAddress, subject ?? "", email.Body))
                using (SmtpClient client = new SmtpClient())
                {
                    message.IsBodyHtml = true;
                    if (!string.IsNullOrEmpty(email.bccAddress)) message.Bcc.Add(email.bccAddress);
                    // With pickup-directory delivery the folder must exist before Send writes the
                    // message file, so it is created first.
                    if (client.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory && !string.IsNullOrEmpty(client.PickupDirectoryLocation))
                        Directory.CreateDirectory(client.PickupDirectoryLocation);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                exception.HandleException("communication:", "SendAnEmail", ex, null);
                return false;
            }
        }
    }
}
