// Stand-in for the Sipek SDK (Sipek.Common.CallControl): one state machine a session, driven by
// SIP over UDP through the stack stand-in.
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

using Sipek.Sip;

using static Sipek.Sip.pjsipStackProxy;

namespace Sipek.Common.CallControl
{
	public class CCallManager
	{
		public static readonly CCallManager Instance = new CCallManager();

		public pjsipStackProxy StackProxy { get; set; }

		public IConfiguratorInterface Config { get; set; }

		public event DCallStateRefresh CallStateRefresh;

		public event DIncomingCallNotification IncomingCallNotification;

		// Ended calls stay: the window reads a call after the event that ends it.
		private ConcurrentDictionary<int, CStateMachine> v_hCalls = new ConcurrentDictionary<int, CStateMachine>();

		private int v_iLastSession;

		public void Initialize()
		{
			StackProxy.MessageReceived += onMessage;
			StackProxy.initialize();
		}

		public IStateMachine createOutboundCall(string szNumber)
		{
			CStateMachine hCall = newCall(newId());
			hCall.v_szUri = "sip:" + szNumber + "@" + Config.HostName;
			hCall.v_szTo = "<" + hCall.v_szUri + ">";
			setState(hCall, EStateId.CONNECTING);
			send(hCall, "INVITE", hCall.v_szBranch);
			return hCall;
		}

		public IStateMachine getCall(int iSessionId)
		{
			return v_hCalls[iSessionId];
		}

		// A ringing call is cancelled, an answered one ended with BYE.
		public void onUserRelease(int iSessionId)
		{
			CStateMachine hCall = v_hCalls[iSessionId];
			if (hCall.StateId == EStateId.ACTIVE)
			{
				hCall.v_iCSeq++;
				send(hCall, "BYE", null);
			}
			else if (hCall.StateId != EStateId.RELEASED)
			{
				send(hCall, "CANCEL", hCall.v_szBranch);
			}
			setState(hCall, EStateId.RELEASED);
		}

		public void onUserAnswer(int iSessionId)
		{
			CStateMachine hCall = v_hCalls[iSessionId];
			StackProxy.sendResponse(hCall.v_szInvite, "200 OK", hCall.v_szTag, hCall.v_hCaller);
			setState(hCall, EStateId.ACTIVE);
		}

		// Messages are matched to their call by Call-ID.
		private void onMessage(string szMsg, IPEndPoint hFrom)
		{
			string szCallId = header(szMsg, "Call-ID");
			CStateMachine hCall = v_hCalls.Values.FirstOrDefault(h => h.v_szCallId == szCallId);
			int iStatus = status(szMsg);
			if (hCall == null)
			{
				if (szMsg.StartsWith("INVITE "))
				{
					hCall = newCall(szCallId);
					hCall.v_szInvite = szMsg;
					hCall.v_hCaller = hFrom;
					hCall.StateId = EStateId.INCOMING;
					StackProxy.sendResponse(szMsg, "180 Ringing", hCall.v_szTag, hFrom);
					string szFrom = header(szMsg, "From");
					IncomingCallNotification?.Invoke(hCall.Session, Regex.Match(szFrom, "sip:([^@>;]+)").Groups[1].Value, szFrom);
				}
			}
			else if (szMsg.StartsWith("BYE "))
			{
				StackProxy.sendResponse(szMsg, "200 OK", hCall.v_szTag, hFrom);
				setState(hCall, EStateId.RELEASED);
			}
			else if (iStatus > 100 && header(szMsg, "CSeq").EndsWith("INVITE"))
			{
				if (iStatus < 200)
				{
					setState(hCall, EStateId.ALERTING);
					return;
				}
				// A final answer is acknowledged with its To tag: a 2xx in a new transaction, a
				// refusal in the INVITE's.
				hCall.v_szTo = header(szMsg, "To");
				send(hCall, "ACK", iStatus < 300 ? null : hCall.v_szBranch);
				setState(hCall, iStatus < 300 ? EStateId.ACTIVE : EStateId.RELEASED);
			}
		}

		private CStateMachine newCall(string szCallId)
		{
			CStateMachine hCall = new CStateMachine { Session = Interlocked.Increment(ref v_iLastSession), v_szCallId = szCallId };
			v_hCalls[hCall.Session] = hCall;
			return hCall;
		}

		private void setState(CStateMachine hCall, EStateId eState)
		{
			hCall.StateId = eState;
			CallStateRefresh?.Invoke(hCall.Session);
		}

		private void send(CStateMachine hCall, string szMethod, string szBranch)
		{
			StackProxy.sendRequest(szMethod, hCall.v_szUri, hCall.v_szTo, hCall.v_szTag, hCall.v_szCallId, hCall.v_iCSeq, szBranch);
		}
	}

	internal class CStateMachine : IStateMachine
	{
		public int Session { get; set; }

		public EStateId StateId { get; set; }

		public string v_szCallId, v_szUri, v_szTo, v_szInvite, v_szTag = newId(), v_szBranch = "z9hG4bK" + newId();

		public int v_iCSeq = 1;

		public IPEndPoint v_hCaller;
	}
}
