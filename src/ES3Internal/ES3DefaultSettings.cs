/*
 * Declares file access modes and a byte-sized type tag enum: primitives, strings and byte arrays
 * take 0 to 15, collection kinds 128 to 130, and Object and Terminator 254 and 255.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ES3Internal
{
	public enum ES3FileMode { Read, Write, Append }

	// Bytes for encoding type data in special circumstances.
	internal enum ES3SpecialByte : byte
	{
		Null = 0,
		Bool = 1,
		Byte = 2,
		Sbyte = 3,
		Char = 4,
		Decimal = 5,
		Double = 6,
		Float = 7,
		Int = 8,
		Uint = 9,
		Long = 10,
		Ulong = 11,
		Short = 12,
		Ushort = 13,
		String = 14,
		ByteArray = 15,
		Collection = 128,
		Dictionary = 129,
		CollectionItem = 130,
		Object = 254,
		Terminator = 255
	}

}
