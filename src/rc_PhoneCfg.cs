/*
 * Reads each setting from appSettings anew on every access, through Sipek's configurator
 * interface.
 */
using System.Configuration;

using Sipek.Common;

namespace valtaTor.VOIP
{
	// The program's settings, from App.config's appSettings.
	public class rc_PhoneCfg : IConfiguratorInterface
	{
		/// <summary>
		/// int.Parse throws if SIPPort is missing or not numeric.
		/// </summary>
		public int SIPPort { get { return int.Parse(ConfigurationManager.AppSettings["SIPPort"]); } }

		public string HostName { get { return ConfigurationManager.AppSettings["HostName"]; } }

		public string UserName { get { return ConfigurationManager.AppSettings["UserName"]; } }
	}
}
