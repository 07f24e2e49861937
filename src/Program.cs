using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BNLS_Sharp.Classes
{
	internal static class Program
	{
		internal static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9367;
			TcpListener listener = new TcpListener(IPAddress.Any, port);
			listener.Start();
			Console.WriteLine("Listening on TCP port " + port);
			while (true)
			{
				clsClient client = new clsClient();
				client.mySocket = listener.AcceptSocket();
				int Index = clsDeclares.classlist.Count;
				clsDeclares.classlist.Add(client);
				new Thread(() => Receive(Index)) { IsBackground = true }.Start();
			}
		}

		// answers each packet with its own payload under the same id
		private static void Receive(int Index)
		{
			Socket mySocket = clsDeclares.classlist[Index].mySocket;
			byte[] header = new byte[3];
			try
			{
				while (Fill(mySocket, header, 0))
				{
					clsBuffer buffer = new clsBuffer();
					// the length counts the 3-byte header
					byte[] packet = new byte[buffer.GetWORD(header[0], header[1])];
					header.CopyTo(packet, 0);
					if (!Fill(mySocket, packet, 3))
						break;
					buffer.ReadPacket(packet);
					buffer.InsertByteArray(buffer.ReadByteArray(packet.Length - 3));
					buffer.SendPacket(header[2], Index);
				}
			}
			catch (SocketException)
			{
				// a dropped or reset client ends only its own thread
			}
			mySocket.Close();
		}

		// false when the client closes before data is full
		private static bool Fill(Socket mySocket, byte[] data, int offset)
		{
			while (offset < data.Length)
			{
				int read = mySocket.Receive(data, offset, data.Length - offset, SocketFlags.None);
				if (read == 0)
					return false;
				offset += read;
			}
			return true;
		}
	}
}
