namespace LorvoRia.Utilities.IO
{
	/// <summary>
	/// Header type, indicates of what type the FLV data is (audio, video, etc).
	/// </summary>
	public enum FLVHeaderTagType
	{
		/// <summary>
		/// Undefined (unknown) type.
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// Audio type.
		/// </summary>
		Audio = 8,
		/// <summary>
		/// Video type.
		/// </summary>
		Video = 9,
		/// <summary>
		/// Meta type.
		/// </summary>
		Meta = 18
	}
}
