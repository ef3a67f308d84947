namespace LorvoRia.Utilities.IO
{
	/// <summary>
	/// Meaningless for one byte in length data types.
	/// </summary>
	public enum ByteOrder
	{
		/// <summary>
		/// The least significant byte (LSB) value is at the lowest address.
		/// </summary>
		LittleEndian,
		/// <summary>
		/// The most significant byte (MSB) value is at the lowest address.
		/// </summary>
		BigEndian,
		/// <summary>
		/// The reader's own order; a BinaryReader always reads little-endian.
		/// </summary>
		Indifferent = LittleEndian
	}
}
