// Stand-in for Unity's Ping (UnityEngine): an ICMP echo in the background through
// System.Net.NetworkInformation.Ping (1 s timeout); time is the round trip in ms, -1 on failure.
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Ping
	{
		volatile bool done;
		int roundTrip = -1;

		public Ping(string address)
		{
			Task.Run(() =>
			{
				try
				{
					using (var ping = new System.Net.NetworkInformation.Ping())
					{
						var reply = ping.Send(address, 1000);
						if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
							roundTrip = (int)reply.RoundtripTime;
					}
				}
				catch (System.Exception)
				{
				}
				done = true;
			});
		}

		public bool isDone
		{
			get { return done; }
		}

		public int time
		{
			get { return done ? roundTrip : -1; }
		}
	}
}
