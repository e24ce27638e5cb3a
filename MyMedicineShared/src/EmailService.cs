/*
 * Builds an HTML email from a fixed sender to one recipient, sends it over SMTP with TLS, and
 * reports success as a bool. Only the sending step is inside the try block, so errors while
 * building the message reach the caller. Any failure while connecting, authenticating or sending
 * returns false, and the cause is lost.
 */
using MailKit.Net.Smtp;
using MimeKit;
using System;
using System.Threading.Tasks;

namespace MyMedicineShared
{
    public static class EmailService
    {
        public static async Task<bool> SendEmail(string emailSubject, string htmlEmailBody, string destEmail)
        {
            //build email
            var message = new MimeMessage();
            message.From.Add(new MailboxAddress("Medicine App", "donotreply@medicine-app.example"));
            // The recipient address is also used as its display name.
            message.To.Add(new MailboxAddress(destEmail, destEmail));
            message.Subject = emailSubject;
            message.Body = new BodyBuilder
            {
                HtmlBody = htmlEmailBody
            }.ToMessageBody();

            //send email
            try
            {
                // A port setting that is not a number makes int.Parse throw here, which also
                // returns false.
                using (var client = new SmtpClient())
                {
                    // The settings MEDICINE_SMTP_HOST and MEDICINE_SMTP_PORT replace the host and port.
                    client.Connect(Environment.GetEnvironmentVariable("MEDICINE_SMTP_HOST") ?? "smtp.gmail.com",
                        int.Parse(Environment.GetEnvironmentVariable("MEDICINE_SMTP_PORT") ?? "465"), true);
                    client.Authenticate("YOUR_SMTP_USERNAME", "YOUR_SMTP_PASSWORD");
                    client.Send(message);
                    client.Disconnect(true);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
