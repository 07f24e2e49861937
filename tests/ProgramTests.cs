using System.Net;
using System.Net.Sockets;
using System.Threading;
using BNLS_Sharp.Classes;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		[Fact]
		public void AnswersEachClientsPacketsWithTheirPayload()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			new Thread(() => Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();

			TcpClient reset = Connect(port);
			reset.GetStream().Write(new byte[] { 9, 0, 1, 2 });
			Echoes(Connect(port));
			// a client reset halfway through a packet ends only its own thread
			reset.Client.Close(0);
			TcpClient client = Connect(port);
			Echoes(client);
			// a payload over 32767 bytes still fits the 2-byte length
			byte[] large = new byte[40000];
			large[0] = 0x40;
			large[1] = 0x9C;
			large[3] = 5;
			client.GetStream().Write(large);
			byte[] answer = new byte[40000];
			client.GetStream().ReadExactly(answer);
			Assert.Equal(large, answer);
		}

		// a packet and one with an empty payload, in one write
		private static void Echoes(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			stream.ReadTimeout = 5000;
			stream.Write(new byte[] { 6, 0, 0x41, 1, 2, 3, 3, 0, 7 });
			byte[] answer = new byte[9];
			stream.ReadExactly(answer);
			Assert.Equal(new byte[] { 6, 0, 0x41, 1, 2, 3, 3, 0, 7 }, answer);
		}

		private static TcpClient Connect(int port)
		{
			for (int tries = 0; ; tries++)
			{
				try
				{
					return new TcpClient("127.0.0.1", port);
				}
				catch (SocketException) when (tries < 50)
				{
					Thread.Sleep(100);
				}
			}
		}
	}
}
