// Stand-in for the telemetry server that Prism/PrismManager posts its events to; that server is
// not rebuilt. It listens on this machine, reads each POST's body as JSON, answers 200 for a
// well-formed event (a JSON object with its eventID and eventName) and 400 for a body that isn't,
// and prints one line per event with the fields it received.
namespace PrismReceiver
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.Json;
    using System.Threading;

    /// <summary>
    /// Receives telemetry events: <c>PrismReceiver [http://127.0.0.1:5310/]</c>, until Ctrl+C.
    /// </summary>
    public sealed class Receiver : IDisposable
    {
        public const string DefaultPrefix = "http://127.0.0.1:5310/";

        private readonly HttpListener listener = new HttpListener();

        private readonly List<Dictionary<string, string>> events = new List<Dictionary<string, string>>();

        public Receiver(string prefix)
        {
            this.listener.Prefixes.Add(prefix);
            this.listener.Start();
            new Thread(this.Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Gets the well-formed events received so far, each as its fields.
        /// </summary>
        public List<Dictionary<string, string>> Events
        {
            get
            {
                lock (this.events)
                {
                    return this.events.ToList();
                }
            }
        }

        public static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : Receiver.DefaultPrefix;
            using (Receiver receiver = new Receiver(prefix))
            {
                Console.WriteLine("Receiving telemetry on {0}", prefix);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();
            }

            return 0;
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        /// <summary>
        /// Reads a body as an event: a JSON object with an eventID and an eventName; its fields
        /// are kept as text. Returns null for a body that isn't one.
        /// </summary>
        public static Dictionary<string, string> ReadEvent(string body)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(body))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return null;
                    }

                    Dictionary<string, string> fields = document.RootElement.EnumerateObject().ToDictionary(property => property.Name, property => property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText());
                    return fields.ContainsKey("eventID") && fields.ContainsKey("eventName") ? fields : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private void Listen()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException || exception is InvalidOperationException)
                {
                    return;
                }

                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                Dictionary<string, string> fields = context.Request.HttpMethod == "POST" ? Receiver.ReadEvent(body) : null;
                if (fields != null)
                {
                    lock (this.events)
                    {
                        this.events.Add(fields);
                    }

                    Console.WriteLine("event {0}", string.Join(" ", fields.Select(field => field.Key + "=" + JsonSerializer.Serialize(field.Value))));
                }
                else
                {
                    Console.WriteLine("refused: {0} {1}", context.Request.HttpMethod, body);
                }

                context.Response.StatusCode = fields != null ? 200 : 400;
                byte[] answer = Encoding.UTF8.GetBytes(fields != null ? "{\"status\":\"ok\"}" : "{\"status\":\"error\"}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
