/*
 * Holds one accepted client socket, which Receive finds by list index.
 */
using System.Net.Sockets;

namespace BNLS_Sharp.Classes
{
	internal class clsClient
	{
		public Socket mySocket;
	}
}
