/*
 * Outgoing fields are appended little-endian to buffer, and SendPacket frames them with a 2-byte
 * total length and the packet id, then sends the result on the socket of the client at Index.
 * Incoming bytes go into debuffer through ReadPacket, which positions the stream past the 3-byte
 * header so the Read methods consume fields in order. Reads past the end of the data yield zero
 * bytes rather than throwing.
 */
using System;
using System.IO;

namespace BNLS_Sharp.Classes
{
	internal class clsBuffer
	{
		public MemoryStream buffer = new MemoryStream();
		public MemoryStream debuffer = new MemoryStream();

		public void InsertCString(string data)
		{
			int i;
			for (i = 0; i <= data.Length - 1; i += 1)
				buffer.WriteByte(Convert.ToByte(data[i]));
			buffer.WriteByte(0);
		}
		public void InsertInt16(System.Int16 data)
		{ 
			// insert 2 bytes into buffer
			buffer.Write(BitConverter.GetBytes(data),0,2);
		}

		public void InsertInt32(int data)
		{ 
			// insert 4 bytes into buffer
			buffer.Write(BitConverter.GetBytes(data),0,4);
		}

		public void InsertByte(byte data)
		{ 
			// insert 1 byte into buffer
			buffer.WriteByte(data);
		}

		public void InsertByteArray(byte[] data)
		{ 
			// insert byte array into buffer
			buffer.Write(data,0,data.Length);

		}
		public void InsertNTByteArray(byte[] data)
		{
			buffer.Write(data,0,data.Length);
			buffer.WriteByte(0);
		}

		public void ReadPacket(byte[] data)
		{ 
			// fill debuffer with data
			debuffer.Write(data,0,data.Length);
			// seek past the header (length,id)
			debuffer.Seek(3,SeekOrigin.Begin);
		}

		public byte ReadByte()
		{ 
			// get byte
            return NextByte();
		}

		/// <summary>
		/// Turns the stream's -1 end marker into 0, so every multi-byte read past the end fills
		/// with zeros.
		/// </summary>
		private byte NextByte()
		{
			int value = debuffer.ReadByte();
			return value < 0 ? (byte)0 : (byte)value;
		}

		public string ReadCString()
		{ 
			// get null terminated string
			int i = 0;
			int ch = 0;
			string tmpstring = "";
			// If the data ends before a 0 terminator, the partial text is discarded and an empty
			// string is returned.
			for (i=0;i<=debuffer.Length;i = i+1)
			{
				ch = debuffer.ReadByte();
				if (ch < 0)
				{
					break;
				}
				if (ch!=0)
				{
					tmpstring = tmpstring + Convert.ToChar(ch);
				}
				else
				{
					return(tmpstring);
				}
			}
			return "";
		}

		public byte[] ReadNTByteArray()
		{
			// One byte is held back for the terminator, so with 10 bytes left a 9-element array is
			// allocated.
			long available = debuffer.Length-debuffer.Position-1;
			if (available < 0)
				available = 0;
			byte[] bytArray = new byte[available];
			for (int i = 0;i <= bytArray.Length-1;i++)
			{
			byte temp =	NextByte();
				if (temp != 0)
					bytArray[i] = temp;
				else
				{
					if (bytArray[bytArray.Length-1]==0)
						Array.Resize(ref bytArray,i);
					return bytArray;
				}
			}
			return bytArray;
		}
		public byte[] ReadByteArray(int bytes)
		{
			// The count is clamped to what remains, so a short packet gives a shorter array
			// instead of an exception.
			long remaining = debuffer.Length - debuffer.Position;
			if (remaining < 0)
				remaining = 0;
			if (bytes < 0)
				bytes = 0;
			if (bytes > remaining)
				bytes = (int)remaining;
			byte[] tmp = new byte[bytes];
			debuffer.Read(tmp,0,bytes);
			return tmp;
		}
		public int ReadInt16()
		{
			byte bytBytes = NextByte();
			byte bytByte = NextByte();
			// The first byte is the low byte: 0x34 then 0x12 gives 0x1234, always in 0..65535 and
			// never sign-extended.
			int tmpBytes = bytByte << 8;
			tmpBytes += bytBytes;
			return tmpBytes;
		}

		public int ReadInt32()
		{
			byte bytBytes = NextByte();
			byte bytBytes2 = NextByte();
			byte bytBytes3 = NextByte();
			byte bytBytes4 = NextByte();
			// Bytes 01 00 00 80 give 0x80000001; the top byte's shift can produce a negative int.
			int tmpBytes = bytBytes4 << 24;
			tmpBytes += bytBytes3 << 16;
			tmpBytes += bytBytes2 << 8;
			tmpBytes += bytBytes;
			return tmpBytes;
		}

		public byte[] GetBuffer()
		{ 
			// return byte array of buffer
            byte[] newbuff = new byte[buffer.Length];
            // After Read the position is at the end, so later inserts still append.
            buffer.Seek(0, System.IO.SeekOrigin.Begin);
            buffer.Read(newbuff, 0, Convert.ToInt32(buffer.Length));
            return newbuff;
		}

		public void SendPacket(byte PacketID, int Index)
		{
				byte[] packet = new byte[buffer.Length + 3];
				System.IO.MemoryStream TempStream = new MemoryStream();
				// The length counts the header itself, so a 10-byte payload gives 13.
				byte[] PacketLength=BitConverter.GetBytes(Convert.ToUInt16(buffer.Length + 3));
				TempStream.Write(PacketLength,0,2);
				TempStream.WriteByte(PacketID);
				buffer.Seek(0,System.IO.SeekOrigin.Begin);
				TempStream.Write(buffer.ToArray(),0,Convert.ToInt32(buffer.Length));
				TempStream.Seek(0,System.IO.SeekOrigin.Begin);
				TempStream.Read(packet,0,packet.Length);
			// A disconnected client gets nothing, and buffer keeps its contents until ClearBuffer.
			if (clsDeclares.classlist[Index].mySocket.Connected)
			{
				clsDeclares.classlist[Index].mySocket.Send(packet);
			}	
		}

		public void Skip(int skipped)
		{
            // The skip is relative to the current read position.
            debuffer.Seek(debuffer.Position + skipped, System.IO.SeekOrigin.Begin);
		}

		public void ClearBuffer()
		{
            buffer.SetLength(0);
		}
		public int GetWORD(byte bytByte1, byte bytByte2)
		{ 
			// 2 bytes to WORD
			int tmpWORD = 0;
			// This is the same low-byte-first combination as ReadInt16, with bytByte1 as the low
			// byte.
			tmpWORD		= bytByte2 << 8;
			tmpWORD		= tmpWORD + bytByte1;
			return tmpWORD;
		}

	}
}
