/*
 * Checks clsBuffer's byte format: reads start after a 3-byte header, fields are little-endian,
 * reads past the end yield zero, and inserts build a header-free body.
 */
using BNLS_Sharp.Classes;
using Xunit;

namespace Tests
{
	public class clsBufferTests
	{
		[Fact]
		public void ReadsFieldsInOrderAndZerosPastTheEnd()
		{
			clsBuffer buffer = new clsBuffer();
			// The leading 0, 0, 1 is skipped as header, so the first read returns 0x7F.
			buffer.ReadPacket(new byte[] { 0, 0, 1, 0x7F, 0x34, 0x12, 1, 0, 0, 0x80, 0xEE, 0x41, 0x42, 0, 9, 8, 0x41, 0x42, 0, 1, 2, 3, 4, 0x43, 7 });
			Assert.Equal(0x7F, buffer.ReadByte());
			Assert.Equal(0x1234, buffer.ReadInt16());
			Assert.Equal(unchecked((int)0x80000001), buffer.ReadInt32());
			buffer.Skip(1);
			Assert.Equal("AB", buffer.ReadCString());
			Assert.Equal(new byte[] { 9, 8 }, buffer.ReadByteArray(2));
			Assert.Equal(new byte[] { 0x41, 0x42 }, buffer.ReadNTByteArray());
			Assert.Equal(0x04030201, buffer.ReadInt32());
			// Only 0x43, 7 remain with no terminator: the string reads empty and consumes them, so
			// later reads give zero.
			Assert.Equal("", buffer.ReadCString());
			Assert.Equal(0, buffer.ReadByte());
			Assert.Equal(0, buffer.ReadInt32());

			buffer = new clsBuffer();
			buffer.ReadPacket(new byte[] { 0, 0, 1, 5, 6 });
			// Asking for 4 bytes with 2 left returns just those 2, unpadded.
			Assert.Equal(new byte[] { 5, 6 }, buffer.ReadByteArray(4));
		}

		[Fact]
		public void InsertsFieldsLittleEndian()
		{
			clsBuffer buffer = new clsBuffer();
			buffer.InsertByte(1);
			buffer.InsertInt16(0x0302);
			buffer.InsertInt32(0x07060504);
			buffer.InsertCString("AB");
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 0x41, 0x42, 0 }, buffer.GetBuffer());
			buffer.InsertByteArray(new byte[] { 8 });
			buffer.InsertNTByteArray(new byte[] { 9 });
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 0x41, 0x42, 0, 8, 9, 0 }, buffer.GetBuffer());
			buffer.ClearBuffer();
			Assert.Empty(buffer.GetBuffer());
		}
	}
}
