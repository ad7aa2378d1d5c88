// Stand-in for the central server (its SOAP services) and the Meritus gateway: an HttpListener
// program on 127.0.0.1. Each Service subclass in this folder answers the requests under its Path;
// its state comes from the key=value options given at the start and from what the programs send.
//   mono Server.exe PORT [key=value ...]
namespace GARVIDEX.GARVIRA.Stubs.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = args.Skip(1).Select(a => a.Split(new[] { '=' }, 2))
                .ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "");
            Start(int.Parse(args[0]), options);
            Console.WriteLine("Stand-in server on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts every service on the port and serves requests on a background thread.
        /// </summary>
        public static List<Service> Start(int port, IDictionary<string, string> options)
        {
            var services = typeof(Service).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Service)) && !t.IsAbstract)
                .Select(t => (Service)Activator.CreateInstance(t, options)).ToList();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    Service service = services.FirstOrDefault(s =>
                        context.Request.Url.AbsolutePath.StartsWith(s.Path, StringComparison.OrdinalIgnoreCase));
                    try
                    {
                        if (service == null)
                            Reply(context, 404, "text/plain", "Not found");
                        else
                            lock (service)
                                service.Handle(context);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        Reply(context, 500, "text/plain", ex.Message);
                    }
                }
            }) { IsBackground = true }.Start();
            return services;
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// One service of the stand-in. By default a request is a SOAP 1.1 call: the body's element
    /// names the public method, its children are the arguments by parameter name, and the return
    /// value is sent back as the method's Result element, all read and written with XmlSerializer.
    /// </summary>
    public abstract class Service
    {
        protected Service(IDictionary<string, string> options)
        {
            Options = options;
        }

        protected IDictionary<string, string> Options { get; private set; }

        /// <summary>The start of the URL paths this service answers, e.g. "/SyncSvc.asmx".</summary>
        public abstract string Path { get; }

        public virtual void Handle(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement call = request.DocumentElement.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                .Cast<XmlElement>().Single().ChildNodes.OfType<XmlElement>().Single();
            string ns = call.NamespaceURI;
            var method = GetType().GetMethod(call.LocalName);
            object[] args = method.GetParameters().Select(p =>
            {
                XmlElement arg = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == p.Name);
                if (arg == null)
                    return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                return new XmlSerializer(p.ParameterType, new XmlRootAttribute(p.Name) { Namespace = ns })
                    .Deserialize(new XmlNodeReader(arg));
            }).ToArray();
            object result = method.Invoke(this, args);

            var body = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(body))
            {
                writer.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteStartElement(call.LocalName + "Response", ns);
                if (method.ReturnType != typeof(void))
                    new XmlSerializer(method.ReturnType, new XmlRootAttribute(call.LocalName + "Result") { Namespace = ns })
                        .Serialize(writer, result);
                writer.WriteEndDocument();
            }
            Program.Reply(context, 200, "text/xml; charset=utf-8", body.ToString().Replace("utf-16", "utf-8"));
        }
    }

    /// <summary>The reply of the upload and updater services' report calls.</summary>
    public class Response
    {
        public ResponseStatus Status { get; set; }
        public string Message { get; set; }
    }

    public enum ResponseStatus
    {
        Success,
        DuplicateRecord,
        Failed
    }
}
