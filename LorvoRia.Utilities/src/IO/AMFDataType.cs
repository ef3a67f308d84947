/*
 * Names the AMF type-marker codes as enum values, with gaps at 4, 6, 13 and 14.
 */
using System;

namespace LorvoRia.Utilities.IO
{
	enum AMFDataType
	{
		Double = 0,
		Boolean = 1,
		String = 2,
		Object = 3,
		Null = 5,
		Reference = 7,
		MixedArray = 8,
		ObjectEnd = 9,
		Array = 10,
		Date = 11,
		LongString = 12,
		XML = 15,
		CustomClass = 16
	}
}
