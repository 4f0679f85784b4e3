// Stand-in for the Sipek SDK (Sipek.Common): the types that the window and the stand-in use.
namespace Sipek.Common
{
	// What the stand-in reads of the settings.
	public interface IConfiguratorInterface
	{
		int SIPPort { get; }

		// The registrar, as host:port.
		string HostName { get; }

		string UserName { get; }
	}

	public enum EStateId { CONNECTING, ALERTING, ACTIVE, RELEASED, INCOMING }

	public interface IStateMachine
	{
		int Session { get; }

		EStateId StateId { get; }
	}

	public delegate void DCallStateRefresh(int iSessionId);

	public delegate void DIncomingCallNotification(int iSessionId, string szNumber, string szInfo);

	public delegate void DAccountStateChanged(int iAccountId, int iAccState);
}
