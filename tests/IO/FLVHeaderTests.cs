/*
 * Writes small FLV files and checks that FLVHeader reads the file header, the first tag's type,
 * size and timestamp, and the onMetaData values decoded from AMF. Each test gets its own temporary
 * file name from a new Guid, and Dispose deletes that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class FLVHeaderTests : IDisposable {
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".flv");

		public void Dispose() {
			File.Delete(path);
		}

		/// <summary>
		/// An AMF string is a big-endian 16-bit length followed by the bytes; only the low byte is
		/// set, so the text must be under 256 bytes.
		/// </summary>
		private static byte[] AmfString(string text) {
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			byte[] result = new byte[2 + bytes.Length];
			result[1] = (byte)bytes.Length;
			bytes.CopyTo(result, 2);
			return result;
		}

		private static BinaryWriter MetaTag(MemoryStream ms) {
			BinaryWriter bw = new BinaryWriter(ms);
			// Signature, version 1, audio and video flags, a header of 11 bytes with 2 extra.
			bw.Write(Encoding.ASCII.GetBytes("FLV"));
			bw.Write(new byte[] { 1, 5, 0, 0, 0, 11, 0xAA, 0xBB });
			// Previous tag size, script-data tag, data size 0x000102, timestamp 0x000003, stream id.
			bw.Write(new byte[] { 0, 0, 0, 0, 18, 0, 1, 2, 0, 0, 3, 0, 0, 0, 0 });
			// Marker 2 (String) comes before the event name.
			bw.Write((byte)2);
			bw.Write(AmfString("onMetaData"));
			return bw;
		}

		[Fact]
		public void ReadsHeaderAndOnMetaData() {
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = MetaTag(ms);
			// Type 8 is a mixed array, followed by a 32-bit entry count of 3.
			bw.Write(new byte[] { 8, 0, 0, 0, 3 });
			bw.Write(AmfString("duration"));
			// Type 0 is followed by the big-endian double 0x4029000000000000, which is 12.5.
			bw.Write(new byte[] { 0, 0x40, 0x29, 0, 0, 0, 0, 0, 0 });
			bw.Write(AmfString("stereo"));
			bw.Write(new byte[] { 1, 1 });
			bw.Write(AmfString("encoder"));
			bw.Write((byte)2);
			bw.Write(AmfString("abc"));
			// An empty key (two zero bytes) followed by marker 9 ends the array.
			bw.Write(new byte[] { 0, 0, 9 });
			File.WriteAllBytes(path, ms.ToArray());

			FLVHeader header = new FLVHeader(path);
			Assert.Equal("FLV", header.Signature);
			Assert.Equal(1, header.Version);
			Assert.Equal(5, header.TypeFlags);
			Assert.Equal(11, header.DataOffset);
			Assert.Equal(new byte[] { 0xAA, 0xBB }, header.ExtraData);
			Assert.Equal(FLVHeaderTagType.Meta, header.TagType);
			// The data size bytes 00 01 02, read big-endian, are 0x0102 = 258.
			Assert.Equal(258, header.DataSize);
			Assert.Equal(3, header.TimeStamp);
			Assert.Equal("onMetaData", header.Event);
			Assert.Equal(12.5, header.Metadata["duration"]);
			Assert.Equal(true, header.Metadata["stereo"]);
			Assert.Equal("abc", header.Metadata["encoder"]);
		}

		[Fact]
		public void ObjectsAndArraysEndAtTheEmptyKeyMarker() {
			MemoryStream ms = new MemoryStream();
			// A mixed array that announces more entries than it holds, with an object as a value.
			BinaryWriter bw = MetaTag(ms);
			// The count of 9 exceeds the single entry, so reading must stop at the end marker
			// rather than at the count.
			bw.Write(new byte[] { 8, 0, 0, 0, 9 });
			bw.Write(AmfString("keyframes"));
			bw.Write((byte)3);
			bw.Write(AmfString("stereo"));
			// After stereo = true, 0 0 9 closes the inner object and the next 0 0 9 closes the
			// mixed array.
			bw.Write(new byte[] { 1, 1, 0, 0, 9, 0, 0, 9 });
			File.WriteAllBytes(path, ms.ToArray());

			FLVHeader header = new FLVHeader(path);
			Assert.Single(header.Metadata);
			Assert.Equal(true, ((Dictionary<string, object>)header.Metadata["keyframes"])["stereo"]);
		}

		[Fact]
		public void StreamWithoutTheSignatureIsRefused() {
			File.WriteAllBytes(path, Encoding.ASCII.GetBytes("GIF89a and more bytes"));
			Assert.Throws<InvalidOperationException>(() => new FLVHeader(path));
		}
	}
}
