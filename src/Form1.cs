/*
 * Connects a small form to the Sipek call manager and pjsip registrar, so a user can dial a
 * number, answer an incoming call or release the dialed one, with registration and call states
 * shown as raw numbers. The constructor subscribes to events, gives the shared config to the
 * manager, stack proxy and registrar, then initializes and registers accounts. Each event handler
 * moves its work to the UI thread before touching controls.
 */
using System;
using System.Windows.Forms;

using valtaTor.VOIP;

using Sipek.Common;
using Sipek.Common.CallControl;
using Sipek.Sip;

namespace freesoftphone
{
	public partial class Form1 : Form
	{
		private CCallManager CallManager { get { return CCallManager.Instance; } }
		
		private rc_PhoneCfg  v_hPhoneCfg = new rc_PhoneCfg();
		
		internal rc_PhoneCfg Config { get { return v_hPhoneCfg; } }
		
		private IStateMachine v_hCall = null;
		
		private IStateMachine v_hIncomingCall = null;

		public Form1()
		{
			InitializeComponent();

			// Handlers are attached before Initialize and registerAccounts, so events raised
			// during those calls reach the form.
			CallManager.CallStateRefresh += CallManager_CallStateRefresh;
			CallManager.IncomingCallNotification += CallManager_IncomingCallNotification;
			pjsipRegistrar.Instance.AccountStateChanged += Instance_AccountStateChanged;
		
			CallManager.StackProxy = pjsipStackProxy.Instance;
			CallManager.Config = Config;
			pjsipStackProxy.Instance.Config = Config;
			pjsipRegistrar.Instance.Config = Config;
			
			CallManager.Initialize();
			
	        pjsipRegistrar.Instance.registerAccounts();
		}
		
		private void Instance_AccountStateChanged(int iAccountId, int iAccState)
        {
			// When raised off the UI thread, BeginInvoke queues the update on the form's thread
			// without blocking the caller.
			if (InvokeRequired)
			{
				BeginInvoke(new DAccountStateChanged(OnRegistrationUpdate), iAccountId, iAccState);
			}
			else
			{
				OnRegistrationUpdate(iAccountId, iAccState);
			}
        }
        
		private void CallManager_CallStateRefresh(int iSessionId)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new DCallStateRefresh(OnStateUpdate), iSessionId);
			}
			else
			{
				OnStateUpdate(iSessionId);
			}
		}
		
		private void CallManager_IncomingCallNotification (int iSessionId, string szNumber, string szInfo)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new DIncomingCallNotification(OnIncomingCallNotification), iSessionId, szNumber, szInfo);
			}
			else
			{
				OnIncomingCallNotification(iSessionId, szNumber, szInfo);
			}
		}
		
		
		private void OnRegistrationUpdate(int iAccountId, int iAccState)
		{
			cs_RegState.Text = iAccState.ToString();
		}
		
		private void OnStateUpdate(int iSessionId)
		{
			// Shows the StateId of whichever session changed, so updates for different calls
			// overwrite one another.
			cs_CallState.Text = CallManager.getCall(iSessionId).StateId.ToString();
		}
		
		private void OnIncomingCallNotification(int iSessionId, string szNumber, string szInfo)
		{
			// Only the latest incoming session is kept, and Answer acts on that one.
			v_hIncomingCall = CallManager.getCall(iSessionId);
			
			cs_CallState.Text = v_hIncomingCall.StateId.ToString();
		}
		
		private void cs_MakeCall_Click(object hSender, EventArgs hArgs)
		{
			v_hCall = CallManager.createOutboundCall(cs_Phone.Text);
		}

		private void cs_Release_Click(object hSender, EventArgs hArgs)
		{
			// The number box is cleared even when no outbound call exists.
			cs_Phone.Clear();
			
			if (v_hCall != null)
			{
				CallManager.onUserRelease(v_hCall.Session);
			}
		}
		
		private void cs_Answer_Click(object hSender, EventArgs hArgs)
		{
			if (v_hIncomingCall != null)
			{
				CallManager.onUserAnswer(v_hIncomingCall.Session);
			}
		}
	}
}
