/*
 * Drives the real Form1 through its controls while a UDP socket plays registrar and far end,
 * checking the SIP messages sent and the state text shown. Static initialization binds that
 * socket, opens the window and answers the first REGISTER before the tests use the form. Waits
 * pump the message loop until a control's text or an expected message appears, failing after ten
 * seconds. The incoming-call test instead uses an external sipp process as the caller.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using freesoftphone;
using Sipek.Sip;
using Xunit;

// One Form1 for all tests, since the SIP stack is one per process; the far end is a UDP socket
// on the registrar's address from the settings.
public class PhoneTests
{
	/// <summary>
	/// HostName must be host:port with a literal IP, since IPAddress.Parse takes the host part.
	/// </summary>
	static readonly string[] v_aszRegistrar = ConfigurationManager.AppSettings["HostName"].Split(':');

	static readonly UdpClient v_hFar = new UdpClient(new IPEndPoint(IPAddress.Parse(v_aszRegistrar[0]), int.Parse(v_aszRegistrar[1])));

	/// <summary>
	/// Set by each Receive in expect to the phone's sending endpoint; reply answers there.
	/// </summary>
	static IPEndPoint v_hPhone;

	/// <summary>
	/// Declared after v_hFar because static initializers run in text order and start() reads that
	/// socket.
	/// </summary>
	static readonly Form1 v_hForm = start();

	static Form1 start()
	{
		Form1 hForm = new Form1();
		hForm.Show();
		// Start_ShowsRegistrarStatus later waits for this 200 in cs_RegState.
		reply(expect("REGISTER"), "200 OK");
		return hForm;
	}

	static void pump(Func<bool> hDone)
	{
		DateTime hEnd = DateTime.Now.AddSeconds(10);
		while (!hDone())
		{
			Assert.True(DateTime.Now < hEnd, "timed out");
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	static string text(string szBox)
	{
		return v_hForm.Controls[szBox].Text;
	}

	static void wait(string szBox, string szText)
	{
		pump(() => text(szBox) == szText);
	}

	static void click(string szButton)
	{
		((Button)v_hForm.Controls[szButton]).PerformClick();
	}

	// The phone's next message that starts with szStart; any before it are skipped.
	static string expect(string szStart)
	{
		string szMsg = "";
		// Receives only when a datagram is waiting; messages not starting with szStart are read
		// and dropped.
		pump(() => v_hFar.Available > 0 && (szMsg = Encoding.UTF8.GetString(v_hFar.Receive(ref v_hPhone))).StartsWith(szStart));
		return szMsg;
	}

	static void reply(string szRequest, string szStatus)
	{
		// The request's status line becomes the response's and its headers follow from the first
		// CR, with To given ";tag=far"; "INVITE sip:100@… SIP/2.0\r\nVia…" turns into "SIP/2.0 180
		// Ringing\r\nVia…".
		byte[] ab = Encoding.UTF8.GetBytes(Regex.Replace("SIP/2.0 " + szStatus + szRequest.Substring(szRequest.IndexOf('\r')), "(?m)^To: .*(?=\r)", "$0;tag=far"));
		v_hFar.Send(ab, ab.Length, v_hPhone);
	}

	static string dial()
	{
		v_hForm.Controls["cs_Phone"].Text = "100";
		click("cs_MakeCall");
		Assert.Equal("CONNECTING", text("cs_CallState"));
		// A prefix match, so any port after the host still matches.
		return expect("INVITE sip:100@" + v_aszRegistrar[0]);
	}

	[Fact]
	public void Start_ShowsRegistrarStatus()
	{
		wait("cs_RegState", "200");
		pjsipRegistrar.Instance.registerAccounts();
		reply(expect("REGISTER"), "403 Forbidden");
		wait("cs_RegState", "403");
	}

	[Fact]
	public void MakeCall_AlertsThenActive()
	{
		string szInvite = dial();
		reply(szInvite, "180 Ringing");
		wait("cs_CallState", "ALERTING");
		reply(szInvite, "200 OK");
		wait("cs_CallState", "ACTIVE");
		// The 200 answer to the INVITE must be acknowledged.
		expect("ACK");
	}

	[Fact]
	public void MakeCall_Refused_Released()
	{
		reply(dial(), "486 Busy Here");
		wait("cs_CallState", "RELEASED");
		expect("ACK");
	}

	[Fact]
	public void Release_AnsweredCall_SendsBye()
	{
		reply(dial(), "200 OK");
		wait("cs_CallState", "ACTIVE");
		click("cs_Release");
		expect("BYE");
		Assert.Equal("RELEASED", text("cs_CallState"));
		// Releasing also clears the number box.
		Assert.Equal("", text("cs_Phone"));
	}

	[Fact]
	public void Release_WhileRinging_CancelsInvite()
	{
		string szInvite = dial();
		reply(szInvite, "180 Ringing");
		wait("cs_CallState", "ALERTING");
		click("cs_Release");
		// CANCEL belongs to the INVITE's transaction: the same Via branch.
		Assert.Contains(szInvite.Split('\n')[1], expect("CANCEL"));
		Assert.Equal("RELEASED", text("cs_CallState"));
	}

	[Fact]
	public void IncomingCall_Answer_CallerHangsUp()
	{
		// sipp's built-in uac scenario sends one INVITE to the registrar's host at the phone's
		// SIPPort, ACKs the 200 and then sends BYE; exit code 0 means the call succeeded.
		Process hCaller = Process.Start("sipp", "-sn uac -m 1 -timeout 10 -nostdin " + v_aszRegistrar[0] + ":" + ConfigurationManager.AppSettings["SIPPort"]);
		wait("cs_CallState", "INCOMING");
		click("cs_Answer");
		// Answering updates the state at once, so no wait is needed here.
		Assert.Equal("ACTIVE", text("cs_CallState"));
		wait("cs_CallState", "RELEASED");
		pump(() => hCaller.HasExited);
		Assert.Equal(0, hCaller.ExitCode);
	}
}
