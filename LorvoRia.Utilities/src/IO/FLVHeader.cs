/*
 * Reads the start of an FLV stream: the signature, version, flags and header size, any bytes up to
 * that size, and the header of the first tag. When the first tag is script data, its two AMF
 * values are decoded as the event name and the metadata dictionary. The AMF readers dispatch on a
 * type marker byte and call back into ReadAMFData for nested values. Everything is read into
 * locals and copied to the properties once the stream is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LorvoRia.Utilities.IO {
	public class FLVHeader {
		/// <Summary>
		/// Loads and stores FLV Header and Metadata information for the given .flv file.
		/// </Summary>
		public FLVHeader(string filePath) : this(new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read)) { }

		public FLVHeader(FileStream stream) {

			string signature;
			byte version, typeFlags;
			int dataOffset;
			byte[] extraData;

			FLVHeaderTagType tagType;
			int dataSize, timeStamp;

			string evt = null;
			Dictionary<string, object> metadata = null;

			using (System.IO.BinaryReader br = new BinaryReader(stream)) {
				char[] sig = br.ReadChars(3);
				signature = new string(sig);
				if (signature != "FLV")
					throw new InvalidOperationException("stream does not contain an .FLV file");

				version = br.ReadByte();
				typeFlags = br.ReadByte();
				dataOffset = EndianBinaryUtils.ReadInt32(br, ByteOrder.BigEndian);
				// dataOffset counts from the start of the file, so the bytes between the current
				// position and that offset are kept as ExtraData; a header of exactly dataOffset
				// bytes yields an empty array.
				int bytesToRead = dataOffset - (int)br.BaseStream.Position;
				extraData = br.ReadBytes(bytesToRead);

				// Read only to move the reader past the four bytes that precede the first tag.
				int previousTagSize0 = EndianBinaryUtils.ReadInt32(br, ByteOrder.BigEndian);
				tagType = (FLVHeaderTagType)br.ReadByte();
				dataSize = ReadBigEndInt24(br);
				timeStamp = ReadBigEndInt24(br);
				// Consumes the four bytes after the timestamp so the reader sits at the first byte
				// of the tag body.
				int streamID = EndianBinaryUtils.ReadInt32(br, ByteOrder.BigEndian);

				// Only a Meta tag has its body parsed; for any other tag type Event and Metadata
				// stay null.
				switch (tagType) {
					case FLVHeaderTagType.Undefined:
					case FLVHeaderTagType.Audio:
					case FLVHeaderTagType.Video:
						break;
					case FLVHeaderTagType.Meta:
						evt = (string)ReadAMFData(br); // should be "onMetaData".

						// The second value must decode to a Dictionary<string, object>, which is
						// what the mixed-array and object readers return; any other type makes
						// this cast throw InvalidCastException.
						metadata = (Dictionary<string, object>)ReadAMFData(br);
						break;
				} //endswitch 

			}

			stream.Close();

			_Signature = signature;
			_Version = version;
			_TypeFlags = typeFlags;
			_DataOffset = dataOffset;
			_ExtraData = extraData;
			_DataSize = dataSize;
			_TimeStamp = timeStamp;
			_TagType = tagType;
			_Event = evt;
			_Metadata = metadata;
		}

		#region private reader functions
		/// <summary>
		/// Combines three bytes, most significant first, e.g. 0x00 0x01 0x02 gives 258. Fewer than
		/// three remaining bytes make the indexing throw IndexOutOfRangeException.
		/// </summary>
		private int ReadBigEndInt24(BinaryReader br) {
			byte[] bytes = br.ReadBytes(3);
			byte b0 = bytes[0];
			byte b1 = bytes[1];
			byte b2 = bytes[2];

			return (b0 << 16) + (b1 << 8) + b2;
		}

		private object ReadAMFData(BinaryReader br) {
			return ReadAMFData(br, (AMFDataType)br.ReadByte());
		}

		/// <summary>
		/// The readerFunctions Dictionary holds the reader function
		/// for each supported AMF data type.
		/// </summary>
		private object ReadAMFData(BinaryReader br, AMFDataType dataType) {
			// Maps each supported type marker to its reader. The table is rebuilt on every call,
			// and a marker without an entry throws KeyNotFoundException.
			Dictionary<AMFDataType, ReaderFunction> readerFunctions =
				new Dictionary<AMFDataType, ReaderFunction> {
				{ AMFDataType.Array      , new ReaderFunction(ReadAMFArray)      },
				{ AMFDataType.Boolean    , new ReaderFunction(ReadAMFBoolean)    },
				{ AMFDataType.Date       , new ReaderFunction(ReadAMFDate)       },
				{ AMFDataType.Double     , new ReaderFunction(ReadAMFDouble)     },
				{ AMFDataType.MixedArray , new ReaderFunction(ReadAMFMixedArray) },
				{ AMFDataType.Object     , new ReaderFunction(ReadAMFObject)     },
				{ AMFDataType.String     , new ReaderFunction(ReadAMFString)     }
			};
			return readerFunctions[dataType].Invoke(br);
		}

		private object ReadAMFDouble(BinaryReader br) {
			return EndianBinaryUtils.ReadDouble(br, ByteOrder.BigEndian);
		}

		private object ReadAMFBoolean(BinaryReader br) {
			return br.ReadBoolean();
		}

		/// <summary>
		/// A 16-bit big-endian length precedes the bytes. Each byte becomes the char with the same
		/// code, so multi-byte UTF-8 text is not decoded as such; a zero length gives an empty
		/// string.
		/// </summary>
		private object ReadAMFString(BinaryReader br) {
			int strlen = EndianBinaryUtils.ReadUInt16(br, ByteOrder.BigEndian);
			byte[] strBytes = br.ReadBytes(strlen);
			char[] chars = new char[strBytes.Length];
			for (int c = 0; c < strBytes.Length; c++) chars[c] = (char)strBytes[c];
			return new string(chars);
		}

		/// <summary>
		/// An object has no count, so only the end marker ends its pairs.
		/// </summary>
		private object ReadAMFObject(BinaryReader br) {
			return ReadAMFPairs(br, new Dictionary<string, object>(), int.MaxValue);
		}

		/// <summary>
		/// Reads a 32-bit count, then up to that many pairs.
		/// </summary>
		private object ReadAMFMixedArray(BinaryReader br) {
			int arraylen = EndianBinaryUtils.ReadInt32(br, ByteOrder.BigEndian);
			// Capping the capacity by the bytes left keeps a corrupt count from reserving a huge
			// dictionary up front.
			int capacity = (int)System.Math.Min((long)arraylen, RemainingBytes(br));
			Dictionary<string, object> pairs = new Dictionary<string, object>(capacity/*initial capacity*/);
			return ReadAMFPairs(br, pairs, arraylen);
		}

		/// <summary>
		/// Reads up to count key, type marker and value triples into pairs, stopping early at an
		/// empty key followed by the ObjectEnd marker; a repeated key throws ArgumentException from
		/// Add.
		/// </summary>
		private Dictionary<string, object> ReadAMFPairs(BinaryReader br, Dictionary<string, object> pairs, int count) {
			for (int x = 0; x < count; x++) {
				string key = (string)this.ReadAMFString(br);
				AMFDataType dataType = (AMFDataType)br.ReadByte();
				if (key.Length == 0 && dataType == AMFDataType.ObjectEnd) {
					break;
				}
				pairs.Add(key, this.ReadAMFData(br, dataType));
			}
			return pairs;
		}

		private object ReadAMFArray(BinaryReader br) {
			int arraylen = EndianBinaryUtils.ReadInt32(br, ByteOrder.BigEndian);
			// Every element needs at least its one-byte type marker, so a count above the
			// remaining bytes cannot be met. For example, a count of 1000 with 500 bytes left
			// fails at once instead of allocating a 1000-slot array.
			if (arraylen > RemainingBytes(br)) {
				throw new EndOfStreamException("The AMF array length exceeds the remaining data in the stream.");
			}
			object[] obj = new object[arraylen];
			for (int x = 0; x < arraylen; x++) {
				obj[x] = this.ReadAMFData(br);
			}
			return obj;
		}

		private long RemainingBytes(BinaryReader br) {
			return System.Math.Max(0L, br.BaseStream.Length - br.BaseStream.Position);
		}

		private object ReadAMFDate(BinaryReader br) {
			double timestampMs = (double)this.ReadAMFDouble(br);
			int timeZone = EndianBinaryUtils.ReadUInt16(br, ByteOrder.BigEndian); // Always UTC, according to the spec?
			return MakeAMFDateTime(timestampMs, timeZone);
		}

		private DateTime MakeAMFDateTime(double timestampMs, int timezone) {
			// The double is cast to long before scaling, which drops fractional milliseconds.
			// Example: 1500.7 becomes 1500, which is 15,000,000 ticks, giving 1970-01-01
			// 00:00:01.5 UTC. The timezone argument is not used.
			long addTicks = (long)timestampMs * TimeSpan.TicksPerMillisecond;
			long ticksAt1970 = new DateTime(1970, 1, 1).Ticks;
			DateTime dt = new DateTime(ticksAt1970 + addTicks, DateTimeKind.Utc);
			return dt;
		}
		#endregion private reader functions

		#region Properties
		private string _Signature;
		public string Signature {
			get { return _Signature; }
			set { _Signature = value; }
		}

		private byte _Version;
		public byte Version {
			get { return _Version; }
			set { _Version = value; }
		}

		private byte _TypeFlags;
		public byte TypeFlags {
			get { return _TypeFlags; }
			set { _TypeFlags = value; }
		}

		private int _DataOffset;
		public int DataOffset {
			get { return _DataOffset; }
			set { _DataOffset = value; }
		}

		private byte[] _ExtraData;
		public byte[] ExtraData {
			get { return _ExtraData; }
			set { _ExtraData = value; }
		}

		private FLVHeaderTagType _TagType;
		public FLVHeaderTagType TagType {
			get { return _TagType; }
			set { _TagType = value; }
		}

		private int _DataSize;
		public int DataSize {
			get { return _DataSize; }
			set { _DataSize = value; }
		}

		private int _TimeStamp;
		public int TimeStamp {
			get { return _TimeStamp; }
			set { _TimeStamp = value; }
		}

		private string _Event;
		public string Event {
			get { return _Event; }
			set { _Event = value; }
		}

		private Dictionary<string, object> _Metadata;
		public Dictionary<string, object> Metadata {
			get { return _Metadata; }
			set { _Metadata = value; }
		}
		#endregion Properties

		/// <summary>
		/// The shared signature of the AMF readers, so they can be stored in the dispatch table.
		/// </summary>
		private delegate object ReaderFunction(BinaryReader br);

	}
}
