// Stand-in host: does Outlook's part for the Outlook add-in and no more. It loads
// TaceoAddin12.Connect as Outlook would (OnConnection, OnStartupComplete), asks for the ribbon of a
// compose window, opens a compose window on a mail built from its command line, presses the named
// ribbon controls through the callbacks the ribbon XML names (Office calls them by name), sends,
// prints what the add-in left in the mail, and unloads the add-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
	class Program
	{
		const string Usage = "usage: OutlookHost [-from \"Name <address>\"] -to <address>... [-subject <text>] [-body <text>] [-attach <file>...] [-press <ribbon control id>...]";

		[STAThread]
		static int Main(string[] args)
		{
			string from = "Author <author@example.com>", subject = string.Empty, body = string.Empty;
			List<string> to = new List<string>(), attach = new List<string>(), press = new List<string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "-from": from = args[i + 1]; break;
					case "-to": to.Add(args[i + 1]); break;
					case "-subject": subject = args[i + 1]; break;
					case "-body": body = args[i + 1]; break;
					case "-attach": attach.Add(args[i + 1]); break;
					case "-press": press.Add(args[i + 1]); break;
					default: Console.Error.WriteLine(Usage); return 2;
				}
			}
			if (to.Count == 0 || args.Length % 2 != 0)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}

			int at = from.IndexOf('<');
			Application outlook = new Application(at > 0 ? from.Substring(0, at).Trim() : from, at >= 0 ? from.Substring(at + 1).TrimEnd('>', ' ') : from);
			TaceoAddin12.Connect addin = new TaceoAddin12.Connect();
			COMAddIn addInInst = new COMAddIn("TaceoAddin12.Connect");
			Array custom = new object[0];
			addin.OnConnection(outlook, ext_ConnectMode.ext_cm_Startup, addInInst, ref custom);
			addin.OnStartupComplete(ref custom);

			XDocument ribbon = XDocument.Parse(addin.GetCustomUI("Microsoft.Outlook.Mail.Compose"));
			RibbonUI ribbonUI = new RibbonUI();
			Call(addin, Callback(ribbon.Root, "onLoad"), ribbonUI);

			MailItem mail = (MailItem)outlook.CreateItem(OlItemType.olMailItem);
			mail.To = string.Join("; ", to.ToArray());
			mail.Subject = subject;
			mail.Body = body;
			foreach (string file in attach)
			{
				mail.Attachments.Add(file, Missing.Value, Missing.Value, Missing.Value);
			}
			mail.Display(false);
			Inspector inspector = outlook.ActiveInspector();

			foreach (string id in press)
			{
				XElement element = null;
				foreach (XElement e in ribbon.Descendants())
				{
					if ((string)e.Attribute("id") == id)
					{
						element = e;
					}
				}
				if (element == null || Callback(element, "onAction") == null)
				{
					Console.Error.WriteLine("The ribbon has no control " + id + " to press.");
					continue;
				}
				RibbonControl control = new RibbonControl(id, inspector, string.Empty);
				if (element.Name.LocalName == "toggleButton")
				{
					bool pressed = (bool)Call(addin, Callback(element, "getPressed"), control);
					Call(addin, Callback(element, "onAction"), control, !pressed);
				}
				else
				{
					Call(addin, Callback(element, "onAction"), control);
				}
				Console.WriteLine("pressed {0}: {1}", id, Call(addin, Callback(element, "getLabel"), control));
			}

			try
			{
				mail.Send();
			}
			catch (COMException e)
			{
				Console.WriteLine("not sent: " + e.Message);
			}

			Console.WriteLine("sent: {0}", mail.Sent);
			Console.WriteLine("subject: {0}", mail.Subject);
			Console.WriteLine("body:");
			Console.WriteLine(mail.Body);
			Console.WriteLine("attachments: {0}", mail.Attachments.Count);
			foreach (Attachment attachment in mail.Attachments)
			{
				Console.WriteLine("  " + attachment.FileName);
			}

			addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			outlook.Quit();
			return 0;
		}

		static string Callback(XElement element, string attribute)
		{
			return (string)element.Attribute(attribute);
		}

		/// <summary>
		/// Calls a ribbon callback by the name the ribbon XML gives, as Office does.
		/// </summary>
		static object Call(object addin, string callback, params object[] args)
		{
			return callback == null ? null : addin.GetType().GetMethod(callback).Invoke(addin, args);
		}
	}
}
