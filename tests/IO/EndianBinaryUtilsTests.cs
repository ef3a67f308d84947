/*
 * Asserts that EndianBinaryUtils reads 16-, 32- and 64-bit fields in either byte order, reverses
 * raw byte blocks only for big-endian order, and throws at the end of the stream.
 */
using System.IO;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class EndianBinaryUtilsTests {
		private static BinaryReader Reader(params byte[] bytes) {
			return new BinaryReader(new MemoryStream(bytes));
		}

		[Fact]
		public void ReadsEachFieldInEitherByteOrder() {
			Assert.Equal(1, EndianBinaryUtils.ReadInt32(Reader(1, 0, 0, 0), ByteOrder.LittleEndian));
			// Bytes 01 00 00 00 read big-endian give 0x01000000, which is 16777216.
			Assert.Equal(16777216, EndianBinaryUtils.ReadInt32(Reader(1, 0, 0, 0), ByteOrder.BigEndian));
			Assert.Equal(258, EndianBinaryUtils.ReadInt16(Reader(2, 1), ByteOrder.LittleEndian));
			// Big-endian FF 01 is 0xFF01, which as a signed 16-bit value is 0xFF01 - 0x10000 =
			// -255.
			Assert.Equal(-255, EndianBinaryUtils.ReadInt16(Reader(0xFF, 1), ByteOrder.BigEndian));
			Assert.Equal(0xFF01, EndianBinaryUtils.ReadUInt16(Reader(0xFF, 1), ByteOrder.BigEndian));
			Assert.Equal(1.0, EndianBinaryUtils.ReadDouble(Reader(0, 0, 0, 0, 0, 0, 0xF0, 0x3F), ByteOrder.LittleEndian));
			Assert.Equal(1.0, EndianBinaryUtils.ReadDouble(Reader(0x3F, 0xF0, 0, 0, 0, 0, 0, 0), ByteOrder.BigEndian));
			// BigEndian reverses the block, and Indifferent keeps file order.
			Assert.Equal(new byte[] { 3, 2, 1 }, EndianBinaryUtils.ReadBytes(Reader(1, 2, 3), 3, ByteOrder.BigEndian));
			Assert.Equal(new byte[] { 1, 2, 3 }, EndianBinaryUtils.ReadBytes(Reader(1, 2, 3), 3, ByteOrder.Indifferent));
		}

		[Fact]
		public void BigEndianFieldPastTheEndThrows() {
			// Only two of the four bytes exist, so the read must fail rather than return partial
			// data.
			Assert.Throws<EndOfStreamException>(() => EndianBinaryUtils.ReadInt32(Reader(1, 2), ByteOrder.BigEndian));
		}
	}
}
