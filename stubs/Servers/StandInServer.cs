// Stand-in for the product's servers, on 127.0.0.1 only:
//   POST /TELVILIOLicensingService.asmx  every call refused with a SOAP fault (no server key: it can sign nothing)
//   POST /TELVILIOKeyService.asmx        GetSessionKey: a KeyServerResponse INVALID (no server key: it can open no request)
//   POST /TELVILIOTimeService.asmx       GetCurrentTime: a TimeServerResponse with the current time
//   POST /TELVILIOFanOut.asmx            FanOut: appends "parent child isTest" to fanout.txt in the folder, answers "Success"
//   GET  /Update/<file>                  the file of that name in the folder (the update manifest, the installer it names)
// SOAP 1.1 document/literal, wrapped, namespace http://tempuri.org/, as the library's proxies send it.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using TELVILIO;

namespace Servers
{
	public class StandInServer
	{
		private const string kSoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string kServiceNamespace = "http://tempuri.org/";

		private HttpListener mListener = new HttpListener();
		private string mFolder;
		private string mBaseUrl;

		public StandInServer(int port, string folder)
		{
			mFolder = Path.GetFullPath(folder);
			mBaseUrl = "http://127.0.0.1:" + port + "/";
			mListener.Prefixes.Add(mBaseUrl);
		}

		public string pBaseUrl { get { return mBaseUrl; } }

		public void Start()
		{
			TELVILIOLicenseClientInit.Init();
			mListener.Start();
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			mListener.Close();
		}

		private void Listen()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = mListener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
			}
		}

		private void Serve(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				Console.WriteLine("{0} {1}", context.Request.HttpMethod, path);
				if (context.Request.HttpMethod == "GET" && path.StartsWith("/Update/"))
					ServeFile(response, path.Substring("/Update/".Length));
				else if (context.Request.HttpMethod == "POST")
					ServeSoap(context, path);
				else
					response.StatusCode = 404;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				response.StatusCode = 500;
			}
			response.Close();
		}

		private void ServeFile(HttpListenerResponse response, string name)
		{
			string file = Path.Combine(mFolder, Uri.UnescapeDataString(name));
			if (name.Length == 0 || Path.GetDirectoryName(file) != mFolder || !File.Exists(file))
			{
				response.StatusCode = 404;
				return;
			}
			byte[] bytes = File.ReadAllBytes(file);
			response.ContentType = file.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		private void ServeSoap(HttpListenerContext context, string path)
		{
			XmlDocument request = new XmlDocument();
			request.XmlResolver = null;
			request.Load(context.Request.InputStream);
			XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
			names.AddNamespace("soap", kSoapNamespace);
			XmlElement call = request.SelectSingleNode("/soap:Envelope/soap:Body/*", names) as XmlElement;
			string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');

			if (call == null || call.NamespaceURI != kServiceNamespace || action != kServiceNamespace + call.LocalName)
			{
				Fault(context.Response, "soap:Client", "Server did not recognize the value of HTTP Header SOAPAction: " + action + ".");
				return;
			}

			string service = path.Substring(path.LastIndexOf('/') + 1);
			if (service == "TELVILIOLicensingService.asmx")
			{
				Fault(context.Response, "soap:Server", "The licensing server refuses this request.");
			}
			else if (service == "TELVILIOKeyService.asmx" && call.LocalName == "GetSessionKey")
			{
				// A key server opens the request's recipient list with its private key; this one has none.
				Answer(context.Response, call.LocalName, Convert.ToBase64String(SerialMgr.SerialToBytes(new KeyServerResponse())));
			}
			else if (service == "TELVILIOTimeService.asmx" && call.LocalName == "GetCurrentTime")
			{
				TimeServerResponse time = new TimeServerResponse();
				time.pCurrentTime = DateTime.Now;
				time.pServerTime = time.pCurrentTime;
				Answer(context.Response, call.LocalName, Convert.ToBase64String(SerialMgr.SerialToBytes(time)));
			}
			else if (service == "TELVILIOFanOut.asmx" && call.LocalName == "FanOut")
			{
				string line = call["parent", kServiceNamespace].InnerText + " " + call["child", kServiceNamespace].InnerText
					+ " " + call["isTest", kServiceNamespace].InnerText;
				lock (this)
					File.AppendAllText(Path.Combine(mFolder, "fanout.txt"), line + "\n");
				Console.WriteLine("FanOut {0}", line);
				Answer(context.Response, call.LocalName, "Success");
			}
			else
			{
				Fault(context.Response, "soap:Client", "Server did not recognize the value of HTTP Header SOAPAction: " + action + ".");
			}
		}

		private void Answer(HttpListenerResponse response, string operation, string result)
		{
			Write(response, 200, "<" + operation + "Response xmlns=\"" + kServiceNamespace + "\"><" + operation + "Result>"
				+ SecurityElement.Escape(result) + "</" + operation + "Result></" + operation + "Response>");
		}

		private void Fault(HttpListenerResponse response, string code, string message)
		{
			Write(response, 500, "<soap:Fault><faultcode>" + code + "</faultcode><faultstring>"
				+ SecurityElement.Escape(message) + "</faultstring><detail /></soap:Fault>");
		}

		private void Write(HttpListenerResponse response, int status, string body)
		{
			byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\""
				+ kSoapNamespace + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
			response.StatusCode = status;
			response.ContentType = "text/xml; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
