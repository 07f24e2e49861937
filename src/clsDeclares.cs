using System.Collections.Generic;

namespace BNLS_Sharp.Classes
{
	internal static class clsDeclares
	{
		// connected clients; a client's index here is the Index that SendPacket takes
		public static List<clsClient> classlist = new List<clsClient>();
	}
}
