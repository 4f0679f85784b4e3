// Stand-in for the Sipek SDK (Sipek.Sip) over the pjsip stack: plain SIP over UDP, signalling
// only; no audio, SDP, authentication or retransmission.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using Sipek.Common;

using static Sipek.Sip.pjsipStackProxy;

namespace Sipek.Sip
{
	public class pjsipStackProxy
	{
		public static readonly pjsipStackProxy Instance = new pjsipStackProxy();

		public IConfiguratorInterface Config { get; set; }

		public event Action<string, IPEndPoint> MessageReceived;

		private UdpClient v_hUdp;

		private IPEndPoint v_hRegistrar;

		private string v_szLocal;

		// Opens the transport on the local port; a background thread hands on each message.
		public void initialize()
		{
			string[] aszHost = Config.HostName.Split(':');
			v_hRegistrar = new IPEndPoint(Dns.GetHostAddresses(aszHost[0])[0], int.Parse(aszHost[1]));
			v_hUdp = new UdpClient(Config.SIPPort);
			// Via and Contact carry the local address that routes to the registrar.
			using (UdpClient hProbe = new UdpClient())
			{
				hProbe.Connect(v_hRegistrar);
				v_szLocal = ((IPEndPoint)hProbe.Client.LocalEndPoint).Address + ":" + Config.SIPPort;
			}
			new Thread(receive) { IsBackground = true }.Start();
		}

		private void receive()
		{
			while (true)
			{
				IPEndPoint hFrom = null;
				string szMsg = Encoding.UTF8.GetString(v_hUdp.Receive(ref hFrom));
				MessageReceived?.Invoke(szMsg, hFrom);
			}
		}

		// Requests go to the registrar, from the account; a null branch opens a new transaction.
		public void sendRequest(string szMethod, string szUri, string szTo, string szTag, string szCallId, int iCSeq, string szBranch)
		{
			send(szMethod + " " + szUri + " SIP/2.0\r\nVia: SIP/2.0/UDP " + v_szLocal + ";branch=" + (szBranch ?? "z9hG4bK" + newId())
				+ "\r\nMax-Forwards: 70\r\nFrom: <sip:" + Config.UserName + "@" + Config.HostName + ">;tag=" + szTag
				+ "\r\nTo: " + szTo + "\r\nCall-ID: " + szCallId + "\r\nCSeq: " + iCSeq + " " + szMethod, v_hRegistrar);
		}

		// A response copies the request's Via, From, To, Call-ID and CSeq; To gets the local tag.
		public void sendResponse(string szRequest, string szStatus, string szTag, IPEndPoint hTo)
		{
			string szMsg = "SIP/2.0 " + szStatus;
			foreach (Match hLine in Regex.Matches(szRequest, "(?im)^(Via|From|To|Call-ID|CSeq):.*?(?=\r?$)"))
			{
				szMsg += "\r\n" + hLine.Value + (hLine.Value.StartsWith("To:") && !hLine.Value.Contains("tag=") ? ";tag=" + szTag : "");
			}
			send(szMsg, hTo);
		}

		private void send(string szHead, IPEndPoint hTo)
		{
			byte[] ab = Encoding.UTF8.GetBytes(szHead + "\r\nContact: <sip:" + Config.UserName + "@" + v_szLocal + ">\r\nContent-Length: 0\r\n\r\n");
			v_hUdp.Send(ab, ab.Length, hTo);
		}

		public static string header(string szMsg, string szName)
		{
			return Regex.Match(szMsg, "(?im)^" + szName + ":\\s*(.*?)\r?$").Groups[1].Value;
		}

		// A response's status code; 0 for a request.
		public static int status(string szMsg)
		{
			return szMsg.StartsWith("SIP/2.0 ") ? int.Parse(szMsg.Substring(8, 3)) : 0;
		}

		public static string newId()
		{
			return Guid.NewGuid().ToString("N");
		}
	}

	public class pjsipRegistrar
	{
		public static readonly pjsipRegistrar Instance = new pjsipRegistrar();

		public IConfiguratorInterface Config { get; set; }

		public event DAccountStateChanged AccountStateChanged;

		private string v_szCallId = newId();

		private int v_iCSeq;

		private pjsipRegistrar()
		{
			pjsipStackProxy.Instance.MessageReceived += onMessage;
		}

		// Registers the one account; its final answer is reported as (account 0, status code).
		public void registerAccounts()
		{
			pjsipStackProxy.Instance.sendRequest("REGISTER", "sip:" + Config.HostName, "<sip:" + Config.UserName + "@" + Config.HostName + ">",
				newId(), v_szCallId, ++v_iCSeq, null);
		}

		private void onMessage(string szMsg, IPEndPoint hFrom)
		{
			int iStatus = status(szMsg);
			if (iStatus >= 200 && header(szMsg, "CSeq").EndsWith("REGISTER"))
			{
				AccountStateChanged?.Invoke(0, iStatus);
			}
		}
	}
}
