// Stand-in for the outside mail host that EmailService sends through, which can't be had here: an
// SMTP server on 127.0.0.1 with TLS from connect, a certificate for localhost made at start (written
// as PEM for the senders to trust through SSL_CERT_FILE), AUTH offered and any credentials taken,
// and each message saved as a .eml file in the mail folder.
// Start: dotnet Mail.dll PORT MAIL_FOLDER CERTIFICATE_FILE
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

var port = int.Parse(args[0]);
var folder = Directory.CreateDirectory(args[1]).FullName;
var certificate = MakeCertificate();
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();

// The certificate file appears once the server listens, so a starter can wait for it.
File.WriteAllText(args[2] + ".part", certificate.ExportCertificatePem());
File.Move(args[2] + ".part", args[2], true);
Console.WriteLine($"mail stand-in: smtps://127.0.0.1:{port}, messages in {folder}");
var count = 0;
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(async () =>
    {
        try
        {
            await Converse(client);
        }
        catch (Exception e) when (e is IOException or AuthenticationException)
        {
            Console.Error.WriteLine("mail stand-in: connection dropped: " + e.Message);
        }
    });
}

static X509Certificate2 MakeCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
}

// One SMTP conversation: greeting, EHLO, AUTH, MAIL, RCPT, DATA, QUIT.
async Task Converse(TcpClient client)
{
    using var connection = client;
    using var tls = new SslStream(client.GetStream());
    await tls.AuthenticateAsServerAsync(certificate);
    var reader = new StreamReader(tls, Encoding.UTF8);
    var writer = new StreamWriter(tls, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
    await writer.WriteLineAsync("220 localhost ESMTP mail stand-in");

    string line;
    while ((line = await reader.ReadLineAsync()) != null)
    {
        var verb = line.Split(' ')[0].ToUpperInvariant();
        switch (verb)
        {
            case "EHLO":
                await writer.WriteLineAsync("250-localhost");
                await writer.WriteLineAsync("250-AUTH PLAIN LOGIN");
                await writer.WriteLineAsync("250 8BITMIME");
                break;
            case "HELO":
                await writer.WriteLineAsync("250 localhost");
                break;
            case "AUTH":
                var words = line.Split(' ');
                // PLAIN sends its credentials at once or after a prompt; LOGIN sends the user
                // name and the password after one prompt each. Any credentials are taken.
                var prompts = words[1].ToUpperInvariant() == "LOGIN" ? 2 : 1;
                for (var i = words.Length > 2 ? 1 : 0; i < prompts; i++)
                {
                    await writer.WriteLineAsync("334 ");
                    await reader.ReadLineAsync();
                }

                await writer.WriteLineAsync("235 2.7.0 Authentication successful");
                break;
            case "MAIL":
            case "RCPT":
            case "RSET":
            case "NOOP":
                await writer.WriteLineAsync("250 OK");
                break;
            case "DATA":
                await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                var message = new StringBuilder();
                while ((line = await reader.ReadLineAsync()) != null && line != ".")
                {
                    message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                }

                var file = Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref count)}.eml");
                await File.WriteAllTextAsync(file, message.ToString());
                Console.WriteLine("mail stand-in: saved " + file);
                await writer.WriteLineAsync("250 OK: message saved");
                break;
            case "QUIT":
                await writer.WriteLineAsync("221 Bye");
                return;
            default:
                await writer.WriteLineAsync("502 Command not implemented");
                break;
        }
    }
}
