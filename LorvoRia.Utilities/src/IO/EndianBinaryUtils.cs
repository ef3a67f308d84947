/*
 * Reads integers and doubles from a BinaryReader, either in the reader's own order or with each
 * field's bytes reversed before conversion.
 */
using System;
using System.IO;

namespace LorvoRia.Utilities.IO
{
    public static class EndianBinaryUtils
    {
        public static byte[] ReadBytes(BinaryReader reader, int fieldBytes, ByteOrder byteOrder)
        {
            byte[] resultBytes = new byte[fieldBytes];

            if (byteOrder == ByteOrder.Indifferent)
                return reader.ReadBytes(fieldBytes);

            // BigEndian fills the array from the last slot back, which reverses the bytes; unlike
            // reader.ReadBytes, ReadByte throws at end of stream instead of returning fewer bytes.
            for (int i = fieldBytes - 1; i > -1; i--)
                resultBytes[i] = reader.ReadByte();

            return resultBytes;
        }

        public static int ReadInt32(BinaryReader reader, ByteOrder byteOrder)
        {
            if (byteOrder == ByteOrder.Indifferent)
                return reader.ReadInt32();

            // Indifferent is LittleEndian, so only BigEndian gets here: its bytes are reversed,
            // and BitConverter then reads them in machine order: on a little-endian machine,
            // stream bytes 00 00 01 02 become {02,01,00,00} and give 258.
            return BitConverter.ToInt32(ReadBytes(reader, 4, ByteOrder.BigEndian), 0);
        }

        public static Int16 ReadInt16(BinaryReader reader, ByteOrder byteOrder)
        {
            if (byteOrder == ByteOrder.Indifferent)
                return reader.ReadInt16();

            return BitConverter.ToInt16(ReadBytes(reader, 2, ByteOrder.BigEndian), 0);
        }

        public static int ReadUInt16(BinaryReader reader, ByteOrder byteOrder)
        {
            if (byteOrder == ByteOrder.Indifferent)
                return reader.ReadUInt16();

            return BitConverter.ToUInt16(ReadBytes(reader, 2, ByteOrder.BigEndian), 0);
        }

        public static double ReadDouble(BinaryReader reader, ByteOrder byteOrder)
        {
            if (byteOrder == ByteOrder.Indifferent)
                return reader.ReadDouble();

            return BitConverter.ToDouble(ReadBytes(reader, 8, ByteOrder.BigEndian), 0);
        }
    }
}
