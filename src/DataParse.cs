/*
 * Converts public fields of records to and from flat byte arrays using reflection, padding each
 * field the way the type's StructLayout Pack value requires. StructToBytes and StructBitConverter
 * (reached through BytesToStruct) walk the fields in one shared order and dispatch on each field
 * type's Name, recursing into nested records and record arrays. GetStructLength computes the same
 * layout without data and caches it per type name in a static dictionary. Array sizes come from a
 * MyTypeAttribute on the field; for jagged byte grids that value is split by SystemManager into a
 * row count and a row length. The list helpers and the MemCpy routines build on these to split
 * message buffers and to pack several records back to back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Engine;
using UnityEngine;

/// <summary>
/// All members are static. The only shared state is m_dicStructLength, which GetStructLength fills;
/// BytesToStruct, the list helpers and the record-array paths read it through GetStructLength.
/// </summary>
public class DataParse
{
		/// <summary>
		/// Maps a type's simple Name, not its full name, to its computed byte length, end padding
		/// included. An entry is added on the first GetStructLength call for a type and is never
		/// removed. Two record types that share a simple name in different namespaces therefore
		/// share whichever length was computed first.
		/// </summary>
		private static Dictionary<string, int> m_dicStructLength = new Dictionary<string, int>();
		/// <summary>
		/// Serialises obj's public fields in the layout StructBitConverter reads. Each field
		/// becomes its own byte chunk, is padded to min(pack, field alignment) in the shared step
		/// after the switch, and is appended; the total is then rounded up to a multiple of pack.
		/// Example with Pack = 4 and fields byte a, int b, short c: a goes at 0, b is padded to 4,
		/// c goes at 8, and the total of 10 rounds up to 12 bytes. The same record with no Pack
		/// gives 7 bytes.
		/// </summary>
		public static byte[] StructToBytes (object obj)
		{
				// Fixed scratch buffer; only the first offset bytes are returned, trimmed at the end
				// of the method.
				byte[] buffer = new byte[2048];
				// The runtime type of the boxed value decides the layout. A null obj throws
				// NullReferenceException here.
				Type type = obj.GetType ();
				int offset = 0;
				// align holds the alignment of the current field; each case sets it before the
				// shared padding step after the switch.
				int align = 1;
				int remainder = 0;
				// Padding happens only when the StructLayout is Sequential with Pack greater than
				// 1. A Pack of 0 (the default) or 1, or Auto or Explicit layout, gives pack = 1.
				// Since every alignment is capped at pack, that inserts no padding bytes at this
				// level.
				bool isPacked = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
				int pack = (!isPacked) ? 1 : type.StructLayoutAttribute.Pack;
				// Fields are laid out in the order GetFields returns them. StructBitConverter and
				// GetStructLength walk the same list, which keeps the writer, the reader and the
				// computed length in agreement.
				System.Reflection.FieldInfo[] fields = type.GetFields ();
				for (int i = 0; i < fields.Length; i++) {
						System.Reflection.FieldInfo fieldInfo = fields [i];
						Type fieldType = fieldInfo.FieldType;
						byte[] destinationArray = null;
						// Dispatch is on the field type's simple Name, so System.Int32 matches
						// "Int32" and arrays match names such as "Int32[]". Unlisted types go to
						// default.
						switch (fieldType.Name) {
								case "Int32":
							// BitConverter produces bytes in the host machine's byte order, so the
							// byte order written depends on where this runs.
							destinationArray = BitConverter.GetBytes ((int)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 4;
								break;
						case "UInt32":
								destinationArray = BitConverter.GetBytes ((uint)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 4;
								break;
						case "Single":
								destinationArray = BitConverter.GetBytes ((float)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 4;
								break;
						case "Byte":
								// A single byte needs no conversion and has alignment 1, so it
								// never causes padding before it.
								destinationArray = new byte[1];
								destinationArray [0] = (byte)type.GetField (fieldInfo.Name).GetValue (obj);
								align = 1;
								break;
						case "Int16":
								destinationArray = BitConverter.GetBytes ((short)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 2;
								break;
						case "UInt16":
								destinationArray = BitConverter.GetBytes ((ushort)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 2;
								break;
						case "Int64":
								destinationArray = BitConverter.GetBytes ((long)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 8;
								break;
						case "UInt64":
								destinationArray = BitConverter.GetBytes ((ulong)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 8;
								break;
						case "Char":
								destinationArray = BitConverter.GetBytes ((char)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 2;
								break;
						case "Double":
								destinationArray = BitConverter.GetBytes ((double)type.GetField (fieldInfo.Name).GetValue (obj));
								align = 8;
								break;
						case "Byte[]":
            {
                byte[] bytes = (byte[])type.GetField(fieldInfo.Name).GetValue(obj);
                // An ArrayLength above 1 fixes the field width. A value of 0 (no attribute) or 1
                // falls back to the array's own length, or to 0 for null. Example: ArrayLength 8
                // and a 3-byte value give 8 bytes, the last 5 of them zero; with no attribute the
                // same value gives 3 bytes.
                int count = DataParse.GetArrayLengthByAttribute(fieldInfo);
                count = ((count <= 1) ? (bytes != null ? bytes.Length : 0) : count);
								destinationArray = new byte [count];
                            // A null array still writes count zero bytes, so a fixed-width field
                            // keeps its place in the layout.
                            if (bytes != null)
                            {
                                DataParse.MemCpy(destinationArray, bytes, 0);
                            }
								align = 1;
								break;
            }
        case "Byte[][]":
            {
                byte[][] grid = (byte[][])type.GetField(fieldInfo.Name).GetValue(obj);
                int packedSize = DataParse.GetArrayLengthByAttribute(fieldInfo);
                // The attribute value is cast to short and split by SystemManager into a row count
                // and a row length. The field then takes rowCount * rowLength bytes with no
                // padding; for example, 2 rows of 3 give 6 bytes.
                int rowCount = SystemManager.ReturnFrontValueInShort((short)packedSize);
                int rowLength = SystemManager.ReturnBackValueInShort((short)packedSize);
                destinationArray = new byte[rowCount * rowLength];
                            if (grid != null)
                            {
                                // Rows are copied row-major. A missing row or a short row leaves
                                // zeros in its slots, so the width stays rowCount * rowLength.
                                DataParse.TwoArrayToArray<byte>(grid, destinationArray, rowCount, rowLength);
                            }
                            align = 1;
                            break;
            }
        case "Int32[]":
            {
                // Each element is converted into rawBytes first. The field width is then
                // ArrayLength elements, or the actual element count when the attribute is 0 or 1.
                // Example: ArrayLength 4 and values {1, 2} give 16 bytes, the last 8 of them zero.
                int[] values = (int[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] rawBytes = new byte[values.Length * 4];
                int rawOffset = 0;
                for (int j = 0; j < values.Length; j++)
                {
                    byte[] elementBytes = BitConverter.GetBytes(values[j]);
                    DataParse.MemCpy(rawBytes, elementBytes, rawOffset);
                    rawOffset += 4;
                }
                int count = DataParse.GetArrayLengthByAttribute(fieldInfo);
                count = ((count <= 1) ? values.Length : count);
                destinationArray = new byte[count * 4];
                            if (rawBytes != null)
                            {
                                DataParse.MemCpy(destinationArray, rawBytes, 0);
                            }
                            align = 4;
                            break;
            }
        // Same two-step encoding as Int32[], with 4-byte uint elements.
        case "UInt32[]":
            {
                uint[] values = (uint[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] rawBytes = new byte[values.Length * 4];
                int rawOffset = 0;
                for (int k = 0; k < values.Length; k++)
                {
                    byte[] elementBytes = BitConverter.GetBytes(values[k]);
                    DataParse.MemCpy(rawBytes, elementBytes, rawOffset);
                    rawOffset += 4;
                }
                int count = DataParse.GetArrayLengthByAttribute(fieldInfo);
                count = ((count <= 1) ? values.Length : count);
                destinationArray = new byte[count * 4];
                            if (rawBytes != null)
                            {
                                DataParse.MemCpy(destinationArray, rawBytes, 0);
                            }
                            align = 4;
                            break;
            }
        // Same encoding with 2-byte elements and alignment 2. ArrayLength 3 with a single value
        // gives 6 bytes, the last 4 of them zero.
        case "Int16[]":
            {
                short[] values = (short[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] rawBytes = new byte[values.Length * 2];
                int rawOffset = 0;
                for (int l = 0; l < values.Length; l++)
                {
                    byte[] elementBytes = BitConverter.GetBytes(values[l]);
                    DataParse.MemCpy(rawBytes, elementBytes, rawOffset);
                    rawOffset += 2;
                }
                int count = DataParse.GetArrayLengthByAttribute(fieldInfo);
                count = ((count <= 1) ? values.Length : count);
                destinationArray = new byte[count * 2];
                            if (rawBytes != null)
                            {
                                DataParse.MemCpy(destinationArray, rawBytes, 0);
                            }
                            align = 2;
                            break;
            }
        // Same as Int16[] for ushort elements.
        case "UInt16[]":
            {
                ushort[] values = (ushort[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] rawBytes = new byte[values.Length * 2];
                int rawOffset = 0;
                for (int m = 0; m < values.Length; m++)
                {
                    byte[] elementBytes = BitConverter.GetBytes(values[m]);
                    DataParse.MemCpy(rawBytes, elementBytes, rawOffset);
                    rawOffset += 2;
                }
                int count = DataParse.GetArrayLengthByAttribute(fieldInfo);
                count = ((count <= 1) ? values.Length : count);
                destinationArray = new byte[count * 2];
                            if (rawBytes != null)
                            {
                                DataParse.MemCpy(destinationArray, rawBytes, 0);
                            }
                            align = 2;
                            break;
            }
        default:
                // Any type not named in the cases above falls here; a primitive type such as
                // Boolean or SByte is logged and skipped without writing bytes or advancing the
                // offset.
                align = 1;
                if (fieldType.IsPrimitive)
                {
                    Debug.LogError(" 打包错误！！！！   type.Name:" + type.Name);
                    continue;
                }
                // A field that is neither an array nor a primitive is treated as a nested record
                // and serialised recursively. Its alignment is the size of its first field, from
                // GetByteAlignNum, and the shared step then caps it at this record's pack.
                if (!fieldType.HasElementType)
                {
                    destinationArray = DataParse.StructToBytes(type.GetField(fieldInfo.Name).GetValue(obj));
                    align = DataParse.GetByteAlignNum(fieldType);
                    break;
                }
                // For arrays of records, each element is written at its own aligned position
                // inside a local buffer, and the whole block becomes one chunk. align is already
                // capped at pack here, so the shared step leaves it unchanged.
                Type elementType = fieldType.GetElementType();
                align = Math.Min(pack, DataParse.GetByteAlignNum(elementType));
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                int structLength = DataParse.GetStructLength(elementType);
                Array records = (Array)type.GetField(fieldInfo.Name).GetValue(obj);
                // The element count is ArrayLength when that is above 1; otherwise it is the
                // array's own Length.
                arrayLengthByAttribute = ((arrayLengthByAttribute <= 1) ? records.Length : arrayLengthByAttribute);
                // This block must fit in 2048 bytes, and so must the outer record buffer. MemCpy
                // has no bounds check and throws IndexOutOfRangeException beyond that size.
                byte[] recordBuffer = new byte[2048];
                int arrayOffset = 0;
                for (int n = 0; n < arrayLengthByAttribute; n++)
                {
                    // Pads each element's start to align. Example with element length 6 and align
                    // 4: element 0 goes at 0 and arrayOffset becomes 6; element 1 is padded to 8,
                    // so the block is 14 bytes.
                    remainder = arrayOffset % align;
                    if (remainder != 0)
                    {
                        arrayOffset += align - remainder;
                    }
                    byte[] recordBytes = DataParse.StructToBytes(records.GetValue(n));
                    DataParse.MemCpy(recordBuffer, recordBytes, arrayOffset);
                    // The offset advances by the cached record length, not by recordBytes.Length, so
                    // each element takes its declared size even if its serialised bytes are
                    // shorter.
                    arrayOffset += structLength;
                }
                // Only the bytes used are kept, so no padding follows the last element here. The
                // shared step and the final rounding supply any outer padding.
                destinationArray = new byte[arrayOffset];
                DataParse.MemCpy(destinationArray, recordBuffer, 0, arrayOffset);
                recordBuffer = null;
                break;
    }
    // A null chunk is logged, and the field is skipped without moving offset.
    if (destinationArray == null)
    {
        Debug.LogError(" 打包错误！！！！   sou is null");
            }
    else
    {
        // The field's alignment is capped at pack, and offset is rounded up to a multiple of it.
        // Example with pack 2: an int after one byte gets align min(2, 4) = 2, so offset 1 becomes
        // 2 and the int fills bytes 2 to 5.
        align = Math.Min(pack, align);
        remainder = offset % align;
        if (remainder != 0)
        {
            offset += align - remainder;
        }
        DataParse.MemCpy(buffer, destinationArray, offset);
        offset += destinationArray.Length;
    }
            }
				// The total is rounded up to a multiple of pack so records placed back to back
				// stay aligned. For example, 10 with pack 4 becomes 12; with pack 1 nothing
				// changes.
				remainder = offset % pack;
				if (remainder != 0)
				{
						offset += pack - remainder;
				}
				byte[] result = new byte[offset];
				// Trims the scratch buffer to the bytes used, padding included.
				Array.Copy (buffer, result, result.Length);
				return result;
		}

		/// <summary>
		/// Returns the alignment of a record as the size of its first field's element: 8, 4, 2 or
		/// 1. Byte and nested-record first fields count as 1. Throws if the type has no public
		/// fields.
		/// </summary>
		private static int GetByteAlignNum (Type type)
		{
				// Only fields[0] is examined, so a record declared as byte a, long b aligns to 1,
				// while one that starts with a long aligns to 8. First fields of type Single[],
				// Double[] and Char[] are not listed, so they also give 1.
				int result = 1;
				System.Reflection.FieldInfo[] fields = type.GetFields ();
				System.Reflection.FieldInfo fieldInfo = fields [0];
				Type fieldType = fieldInfo.FieldType;
				if (fieldType.Name == "Int32" || fieldType.Name == "UInt32" || fieldType.Name == "Single" || fieldType.Name == "Int32[]" || fieldType.Name == "UInt32[]") {
						result = 4;
				} else {
						if (fieldType.Name == "Int16" || fieldType.Name == "UInt16" || fieldType.Name == "Char" || fieldType.Name == "Int16[]" || fieldType.Name == "UInt16[]") {
								result = 2;
						} else {
								if (fieldType.Name == "Int64" || fieldType.Name == "UInt64" || fieldType.Name == "Double" || fieldType.Name == "Int64[]" || fieldType.Name == "UInt64[]") {
										result = 8;
								}
						}
				}
				return result;
		}

		/// <summary>
		/// Delegates to StructBitConverter. On any exception it logs the type name, the received
		/// length and the computed record length, to show a size mismatch, then rethrows. Nested
		/// records are decoded through here too, so a failure deep inside is logged once per
		/// nesting level on its way out.
		/// </summary>
		public static object BytesToStruct (byte[] receiveData, Type type)
		{
				object result;
				try {
						result = DataParse.StructBitConverter (receiveData, type);
				} catch (Exception ex) {
						Debug.LogError ("解析服务器数据出错，数据长度不一致！结构体名字：" + type.Name + "数据长度： " + receiveData.Length + "结构体长度：" + DataParse.GetStructLength (type));
						// throw ex rethrows the same exception object, but its stack trace now
						// begins at this method.
						throw ex;
				}
				return result;
		}
		/// <summary>
		/// Mirrors StructToBytes. It creates an instance and walks the same fields with the same
		/// pack rule, aligning offset before each value and advancing by the value's size. It reads
		/// receiveData in place rather than building chunks. It returns null when it meets a
		/// primitive field type that it has no case for.
		/// </summary>
		private static object StructBitConverter(byte[] receiveData, System.Type type)
		{
            
			// For a struct type this is one boxed instance. Each SetValue below changes that same
			// box, which is why returning obj yields the filled record.
			object obj = Activator.CreateInstance (type);
			int offset = 0;
			int align = 0;
			int remainder = 0;
			bool isPacked = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
			int pack = (!isPacked) ? 1 : type.StructLayoutAttribute.Pack;
			System.Reflection.FieldInfo[] fields = type.GetFields ();
			for (int i = 0; i < fields.Length; i++) {
				System.Reflection.FieldInfo fieldInfo = fields [i];
				Type fieldType = fieldInfo.FieldType;
				object value;
				switch (fieldType.Name) {
				case "Int32":
					// Aligns the same way as the writer. With pack 8, an int at offset 2 moves to
					// 4; with pack 1 the minimum is 1 and the int stays at 2.
					align = Math.Min (pack, 4);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					// BitConverter throws when fewer than 4 bytes remain from offset, and
					// BytesToStruct reports that as a length mismatch.
					value = BitConverter.ToInt32 (receiveData, offset);
					offset += 4;


					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt32":
					align = Math.Min (pack, 4);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToUInt32 (receiveData, offset);
					offset += 4;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Single":
					align = Math.Min (pack, 4);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToSingle (receiveData, offset);
					offset += 4;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Byte":
					// Single bytes are read without alignment, matching the writer's align of 1.
					value = receiveData [offset];
					offset++;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Int16":
					align = Math.Min (pack, 2);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToInt16 (receiveData, offset);
					offset += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt16":
					align = Math.Min (pack, 2);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToUInt16 (receiveData, offset);
					offset += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Char":
					align = Math.Min (pack, 2);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToChar (receiveData, offset);
					offset += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt64":
					align = Math.Min (pack, 8);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToUInt64 (receiveData, offset);
					offset += 8;

					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Int64":
					align = Math.Min (pack, 8);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToInt64 (receiveData, offset);
					offset += 8;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Double":
					align = Math.Min (pack, 8);
					remainder = offset % align;
					if (remainder != 0) {
						offset += align - remainder;
					}
					value = BitConverter.ToDouble (receiveData, offset);
					offset += 8;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Byte[]":
                {
						// With ArrayLength 0 or 1, the field takes every byte left in receiveData,
						// so any later field starts reading at the end of the data. With a larger
						// ArrayLength, exactly that many bytes are read. Example: 20 bytes with
						// offset 12 and no size give an 8-byte array, and offset becomes 20.
						int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute (fieldInfo);
						byte[] bytes;
						if (arrayLengthByAttribute <= 1) {
							int remaining = receiveData.Length - offset;
							bytes = new byte[remaining];
							Array.Copy (receiveData, offset, bytes, 0, remaining);
							offset += remaining;
						} else {
								bytes = new byte [arrayLengthByAttribute];
								for(int j = 0;j < arrayLengthByAttribute;j++)
								{
									bytes[j] = receiveData[offset];
									offset++;
								}
							}
						type.GetField(fieldInfo.Name).SetValue(obj, bytes);
						break;
            }
        // Reads rowCount rows of rowLength bytes each, with no alignment, in the same row-major
        // order that TwoArrayToArray writes.
        case "Byte[][]":
            {
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                int rowCount = SystemManager.ReturnFrontValueInShort((short)arrayLengthByAttribute);
                int rowLength = SystemManager.ReturnBackValueInShort((short)arrayLengthByAttribute);
                byte[][] grid = new byte[rowCount][];
                for(int j = 0;j < rowCount;j++)
                {
                    byte[] row = new byte[rowLength];
                    for(int k = 0;k < rowLength;k++)
                    {
                        row[k] = receiveData[offset];
                        offset++;
                    }
                    grid[j] = row;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, grid);
                break;
            }
        case "Int32[]":
            {
                // The array start is aligned to min(pack, 4) once; the elements follow back to
                // back.
                align = Math.Min(pack, 4);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                // Unsized: the count is however many whole 4-byte values remain. Example: offset 8
                // in 18 bytes leaves 10, so 2 ints are read and the last 2 bytes are ignored.
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 4;
                    int[] allValues = new int[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToInt32(receiveData, offset);
                        offset += 4;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                // Sized: exactly ArrayLength elements are read, and BitConverter throws if the
                // data runs short.
                int[] values = new int[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToInt32(receiveData, offset);
                    offset += 4;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Same as Int32[] for uint elements.
        case "UInt32[]":
            {
                align = Math.Min(pack, 4);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 4;
                    uint[] allValues = new uint[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToUInt32(receiveData, offset);
                        offset += 4;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                uint[] values = new uint[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToUInt32(receiveData, offset);
                    offset += 4;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Same pattern with 2-byte elements. When unsized, 7 remaining bytes give 3 shorts.
        case "Int16[]":
            {
                align = Math.Min(pack, 2);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 2;
                    short[] allValues = new short[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToInt16(receiveData, offset);
                        offset += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                short[] values = new short[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToInt16(receiveData, offset);
                    offset += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Same as Int16[] for ushort elements.
        case "UInt16[]":
            {
                align = Math.Min(pack, 2);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 2;
                    ushort[] allValues = new ushort[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToUInt16(receiveData, offset);
                        offset += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                ushort[] values = new ushort[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToUInt16(receiveData, offset);
                    offset += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Characters are read as 2-byte UTF-16 code units through BitConverter.ToChar, with the
        // same sized and unsized rules.
        case "Char[]":
            {
                align = Math.Min(pack, 2);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 2;
                    char[] allValues = new char[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToChar(receiveData, offset);
                        offset += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                char[] values = new char[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToChar(receiveData, offset);
                    offset += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Elements are 8 bytes, aligned to min(pack, 8). Unsized reads take remaining / 8 values.
        case "Int64[]":
            {
                align = Math.Min(pack, 8);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 8;
                    long[] allValues = new long[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToInt64(receiveData, offset);
                        offset += 8;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                long[] values = new long[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToInt64(receiveData, offset);
                    offset += 8;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        // Same as Int64[] for ulong elements.
        case "UInt64[]":
            {
                align = Math.Min(pack, 8);
                remainder = offset % align;
                if (remainder != 0)
                {
                    offset += align - remainder;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int remaining = receiveData.Length - offset;
                    int count = remaining / 8;
                    ulong[] allValues = new ulong[count];
                    for (int j = 0; j < count; j++)
                    {
                        allValues[j] = BitConverter.ToUInt64(receiveData, offset);
                        offset += 8;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, allValues);
                    break;
                }
                ulong[] values = new ulong[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    values[j] = BitConverter.ToUInt64(receiveData, offset);
                    offset += 8;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, values);
                break;
            }
        default:
                if(!fieldType.IsPrimitive)
                {
                    if (!fieldType.HasElementType)
                    {
                        // A nested record is aligned by its first field. Its cached length of
                        // bytes is copied out and decoded recursively, and offset advances by that
                        // cached length.
                        align = Math.Min(pack, DataParse.GetByteAlignNum(fieldType));
                        remainder = offset % align;
                        if (remainder != 0)
                        {
                            offset += align - remainder;
                        }
                        int structLength = DataParse.GetStructLength(fieldType);
                        byte[] recordBytes = new byte[structLength];
                        // Array.Copy throws ArgumentException when fewer than structLength bytes
                        // remain.
                        Array.Copy(receiveData, offset, recordBytes, 0, structLength);
                        value = DataParse.BytesToStruct(recordBytes, fieldType);
                        offset += structLength;
                        type.GetField(fieldInfo.Name).SetValue(obj, value);
                        break;
                    }
                    else
                    {
                        Type elementType = fieldType.GetElementType();
                        align = Math.Min(pack, DataParse.GetByteAlignNum(elementType));
                        int structLength = DataParse.GetStructLength(elementType);
                        // The count comes from the attribute alone. With no MyTypeAttribute, the
                        // array is created empty and no bytes are consumed. Each element's start
                        // is padded to align, the same way the writer pads it.
                        int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                        Array records = Array.CreateInstance(elementType, arrayLengthByAttribute);
                        for(int j = 0;j < arrayLengthByAttribute;j++)
                        {
                            remainder = offset % align;
                            if (remainder != 0)
                            {
                                offset += align - remainder;
                            }
                            byte[] recordBytes = new byte[structLength];
                            Array.Copy(receiveData, offset, recordBytes, 0, structLength);
                            value = DataParse.BytesToStruct(recordBytes, elementType);
                            records.SetValue(value, j);
                            offset += structLength;
                        }
                        
                        type.GetField(fieldInfo.Name).SetValue(obj, records);
                        break;
                    }
                    
                }
                else
                {
                    // Unhandled primitive types such as Boolean stop decoding. Null is returned
                    // instead of an exception, and BytesToStruct passes that null on to its
                    // caller.
                    Debug.LogError(" DataParse解析包的时候错误！！ " + fieldType.Name);
                    return null;
                }
      }
		
        }
        return obj;
		}
    /// <summary>
    /// Reads arrayLength consecutive records of elementType with no padding between them. It
    /// advances start by each record's cached length, so the caller's offset ends up past the whole
    /// block.
    /// </summary>
    private static object GetStructValue<T>(int arrayLength, Type elementType, ref int start, byte[] receiveData) where T : struct
    {
        int structLength = DataParse.GetStructLength(elementType);
        T[] records = new T[arrayLength];
        for(int i = 0;i < arrayLength;i++)
        {
            byte[] recordBytes = new byte[structLength];
            Array.Copy(receiveData, start, recordBytes, 0, structLength);
            records[i] = (T)DataParse.BytesToStruct(recordBytes, elementType);
            start += structLength;
        }
        return records;
    }
    /// <summary>
    /// Generic shortcut to the Type overload; it shares the same cache.
    /// </summary>
    public static int GetStructLength<T>()
    {
        return DataParse.GetStructLength(typeof(T));
    }
    /// <summary>
    /// Computes a record's byte length by the rules the writer and reader use, without needing
    /// data. Example with Pack = 4 and fields byte a, int b, short c: a ends at 1, b is padded to 4
    /// and ends at 8, c ends at 10, and the total rounds up to 12. Fixed-size arrays count
    /// ArrayLength elements. An array with no attribute counts 0, so unsized trailing data is not
    /// part of the length.
    /// </summary>
    public static int GetStructLength(Type type)
    {
        // A cache hit on the simple type name returns at once. A miss computes the length from
        // scratch, including recursive calls for nested records.
        if (DataParse.m_dicStructLength.ContainsKey(type.Name))
        {
            return DataParse.m_dicStructLength[type.Name];
        }
        System.Reflection.FieldInfo[] fields = type.GetFields();
        bool isPacked = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
        int pack = isPacked ? type.StructLayoutAttribute.Pack : 1;
        int fieldLength = 0;
        int offset = 0;
        // align is the alignment of the current field; offset is the running offset; pack is the pack
        // value.
        int align = 1;
        int remainder = 0;
        for(int i = 0;i < fields.Length;i++)
        {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            Type fieldType = fieldInfo.FieldType;
            int arrayLengthByAttribute = 0;
            fieldLength = 0;
            switch (fieldType.Name)
            {
                case "Int32":
                case "UInt32":
                case "Single":
                    fieldLength = 4;
                    align = 4;
                    break;
                case "Byte":
                    fieldLength = 1;
                    align = 1;
                    break;
                case "Int16":
                case "UInt16":
                case "Char":
                    fieldLength = 2;
                    align = 2;
                    break;
                case "Int64":
                case "UInt64":
                case "Double":
                    fieldLength = 8;
                    align = 8;
                    break;
                case "Byte[]":
                {
                    fieldLength = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    align = 1;
                    break;
                }
                case "Int32[]":
                case "UInt32[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    fieldLength = arrayLengthByAttribute * 4;
                    align = 4;
                    break;
                case "Int16[]":
                case "UInt16[]":
                case "Char[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    fieldLength = arrayLengthByAttribute * 2;
                    align = 2;
                    break;
                case "Int64[]":
                case "UInt64[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    fieldLength = arrayLengthByAttribute * 8;
                    align = 8;
                    break;
                case "Byte[][]":
                    {
                        // Uses the same SystemManager split as the writer: rowCount * rowLength
                        // bytes with alignment 1.
                        int packedSize = DataParse.GetArrayLengthByAttribute(fieldInfo);
                        int rowCount = SystemManager.ReturnFrontValueInShort((short)packedSize);
                        int rowLength = SystemManager.ReturnBackValueInShort((short)packedSize);
                        fieldLength = rowCount * rowLength;
                        align = 1;
                        break;
                    }
                default:
                    if (!fieldType.IsPrimitive)
                    {
                        if (!fieldType.HasElementType)
                        {
                            // A nested record is padded here by its first-field alignment, capped
                            // at pack, and then its own cached length is added.
                            align = Math.Min(pack, DataParse.GetByteAlignNum(fieldType));
                            remainder = offset % align;
                            if (remainder != 0)
                            {
                                offset += align - remainder;
                            }
                            fieldLength = DataParse.GetStructLength(fieldType);
                        }
                        else
                        {
                            Type elementType = fieldType.GetElementType();
                            align = Math.Min(pack, DataParse.GetByteAlignNum(elementType));
                            remainder = offset % align;
                            if (remainder != 0)
                            {
                                // The array starts aligned, as StructToBytes writes it.
                                offset += align - remainder;
                            }
                            arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                            // The length is ArrayLength times the element's padded length, which
                            // matches the reader's step. The writer adds padding per element, and
                            // that padding is zero when the element length is already a multiple
                            // of align.
                            fieldLength = arrayLengthByAttribute * DataParse.GetStructLength(elementType);
                        }
                    }
                    else
                    {
                        // Unsupported primitive fields are logged and counted as 0 bytes. The
                        // writer skips them as well.
                        Debug.LogError(" 获取类型的长度错误！！  type.Name:" + type.Name + "  fieldType.Name:" + fieldType.Name);
                        fieldLength = 0;
                    }
                    // Overwriting align with 1 makes the shared step below a no-op for nested
                    // records and record arrays, leaving only the padding applied inside this
                    // branch.
                    align = 1;
                    break;
            }
            // Same shared step as StructToBytes: pad to min(pack, align), then add the field's
            // length.
            align = Math.Min(pack, align);
            remainder = offset % align;
            if (remainder != 0)
            {
                offset += align - remainder;
            }
            offset += fieldLength;
        }
        // Padding the end to a multiple of pack gives the stride that BytesToStructList and
        // StructListToBytes use between records.
        remainder = offset % pack;
        if (remainder != 0)
        {
            offset += pack - remainder;
        }
        // Add throws ArgumentException on a duplicate key. The second check covers a recursive
        // call that has already stored this name, such as a nested type with the same simple name.
        if (!DataParse.m_dicStructLength.ContainsKey(type.Name))
        {
            DataParse.m_dicStructLength.Add(type.Name, offset);
        }
        return offset;
    }
    /// <summary>
    /// The cast unboxes the decoded object, so it must be exactly a T.
    /// </summary>
    public static T BytesToStruct<T>(byte[] receiveData) where T : struct
    {
        return (T)DataParse.BytesToStruct(receiveData, typeof(T));
    }
    /// <summary>
    /// Splits data at dataLength: the first dataLength bytes are returned and the rest goes to msg.
    /// Example: 10 bytes with dataLength 4 give a 4-byte head and a 6-byte msg. If dataLength
    /// exceeds data.Length, the size of the rest array is negative and the allocation throws
    /// OverflowException.
    /// </summary>
    public static byte[] ReceiveData(byte[] data, out byte[] msg, int dataLength)
    {
        byte[] head = new byte[dataLength];
        byte[] rest = new byte[data.Length - dataLength];
        Array.Copy(data, 0, head, 0, dataLength);
        Array.Copy(data, dataLength, rest, 0, data.Length - dataLength);
        msg = rest;
        return head;
    }
    /// <summary>
    /// Copies the first dataLength bytes. Array.Copy throws ArgumentException if data is shorter.
    /// </summary>
    public static byte[] CopyHeadMsgData(byte[] data, int dataLength)
    {
        byte[] head = new byte[dataLength];
        Array.Copy(data, 0, head, 0, dataLength);
        return head;
    }
    /// <summary>
    /// Decodes mainMsg as back-to-back records at the stride from GetStructLength. Example: 25
    /// bytes with a 12-byte record give 2 items, and the last byte is ignored.
    /// </summary>
    public static List<T> BytesToStructList<T>(byte[] mainMsg) where T : struct
    {
        int structLength = DataParse.GetStructLength<T>();
        List<T> list = new List<T>();
        if (mainMsg.Length <= 0)
        {
            return list;
        }
    
        // One buffer is reused for every record. Decoding copies values out into the new record
        // and builds new arrays for array fields, so no item refers to this buffer.
        byte[] recordBytes = new byte[structLength];
        // If the type's computed length is 0, this division throws DivideByZeroException. Empty
        // input has already returned above.
        for (int i = 0; i < mainMsg.Length / structLength; i++)
        {           
            Array.Copy(mainMsg, i * structLength, recordBytes, 0, structLength);
            T item = DataParse.BytesToStruct<T>(recordBytes);
            list.Add(item);
        }
        return list;
    }
    /// <summary>
    /// Encodes each record with StructToBytes and places it at index * structLength. Exactly
    /// structLength bytes are taken per record: a longer encoding is cut, and a shorter one makes
    /// Array.Copy throw ArgumentException. An empty list gives an empty array.
    /// </summary>
    public static byte[] StructListToBytes<T>(List<T> structList) where T : struct
    {
        int count = structList.Count;
        int structLength = DataParse.GetStructLength<T>();
        byte[] result = new byte[structLength * count];
        for (int i = 0; i < count; i++)
        {
            byte[] recordBytes = DataParse.StructToBytes(structList[i]);
            Array.Copy(recordBytes, 0, result, structLength * i, structLength);
        }
        return result;
    }
    /// <summary>
    /// Handles records whose encoded size varies, such as those with unsized arrays. Each record
    /// keeps its own encoded length, and the records are joined in list order. Example: encodings
    /// of 6 and 10 bytes give 16 bytes, with the second record starting at 6.
    /// </summary>
    public static byte[] StructListToBytesEx<T>(List<T> structList) where T : struct
    {
        List<byte[]> list = new List<byte[]>();
        int totalLength = 0;
        
        // This first pass encodes every record and sums the lengths, so the result can be
        // allocated once before the copy pass.
        for (int i = 0; i < structList.Count; i++)
        {
            byte[] recordBytes = DataParse.StructToBytes(structList[i]);
            totalLength += recordBytes.Length;
            list.Add(recordBytes);
        }
        byte[] result = new byte[totalLength];
        int offset = 0;
        
        for (int j = 0; j < list.Count; j++)
        {
            Array.Copy(list[j], 0, result, offset, list[j].Length);
            offset += list[j].Length;
        }
        return result;
    }
    /// <summary>
    /// Reads the element count from MyTypeAttribute.ArrayLength, returning 0 when the field carries no such
    /// attribute. Callers treat 0 and 1 alike as unsized.
    /// </summary>
    private static int GetArrayLengthByAttribute(System.Reflection.MemberInfo mi)
    {
        // Takes the first attribute whose runtime type is exactly MyTypeAttribute. The equality
        // test means an attribute of a derived type does not match.
        Attribute[] customAttributes = Attribute.GetCustomAttributes(mi);
        int result = 0;
        for (int i = 0; i < customAttributes.Length; i++)
        {
            if (customAttributes[i].GetType() == typeof(MyTypeAttribute))
            {
                result = (customAttributes[i] as MyTypeAttribute).ArrayLength;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Returns a new array of the given length with byteArray at the front and zeros after it.
    /// Example: {1, 2} with length 4 gives {1, 2, 0, 0}. If byteArray is longer than length,
    /// Array.Copy throws ArgumentException.
    /// </summary>
    public static byte[] InitByteArray(byte[] byteArray, int length)
    {
        byte[] array = new byte[length];
        Array.Copy(byteArray, 0, array, 0, byteArray.Length);
        return array;
    }
    /// <summary>
    /// True only when Value parses as an int no greater than 60, so negative values pass. Examples:
    /// "-5" gives true, while "61", "abc" and null give false.
    /// </summary>
    public static bool IsFacesDefined(string Value)
    {
        int num = 0;
        return int.TryParse(Value, out num) && num <= 60;
    }
    /// <summary>
    /// Copies all of sou into des from start, one byte at a time, with no bounds check. des must
    /// hold start + sou.Length bytes; otherwise IndexOutOfRangeException is thrown partway, after
    /// the earlier bytes have been written.
    /// </summary>
    public static void MemCpy(byte[] des, byte[] sou, int start)
    {
        for(int i = 0;i < sou.Length;i++)
        {
            des[start + i] = sou[i];
        }
    }
    /// <summary>
    /// Copies the first length bytes of sou into des at start. Like the overload above, it has no
    /// bounds check, so both arrays must be long enough.
    /// </summary>
    public static void MemCpy(byte[] des, byte[] sou, int start, int length)
    {
        for(int i = 0;i < length;i++)
        {
            des[start + i] = sou[i];
        }
    }
    public static void MemCpy(byte[] des, byte[] sou, int start1, int start2, int length)
    {
        // This overload checks for room first and returns without copying when either range is too
        // short. Example: a 10-byte des with start1 8 and length 4 has only 2 bytes of room, so
        // nothing is written.
        if (des.Length - start1 < length || sou.Length - start2 < length)
        {
            return;
        }
        for(int i = 0;i < length;i++)
        {
            des[start1 + i] = sou[start2 + i];
        }
    }
    /// <summary>
    /// Flattens a jagged array row-major into des: index i reads row i / n, column i % n. Example
    /// with n = 3: i = 4 reads sou[1][1]. Indices past des.Length, missing rows, and null or short
    /// rows are skipped, leaving des unchanged there. With n = 0, m * n is 0, so the loop never
    /// runs and never divides by n.
    /// </summary>
    public static void TwoArrayToArray<T>(T[][] sou, T[] des, int m, int n)
    {
        int count = Math.Min(m * n, des.Length);
        for(int i = 0;i < count;i++)
        {
            T[] row = (i / n < sou.Length) ? sou[i / n] : null;
            if (row != null && i % n < row.Length)
            {
                des[i] = row[i % n];
            }
        }
    }
    /// <summary>
    /// Reverses TwoArrayToArray by building m rows of n elements from sou in row-major order. sou
    /// must hold at least m * n elements, or indexing throws IndexOutOfRangeException.
    /// </summary>
    public static T[][] ArrayToTwoArray<T>(T[] sou, int m, int n)
    {
        T[][] array = new T[m][];
        for(int i = 0;i < m;i++)
        {
            array[i] = new T[n];
            for(int j = 0;j < n;j++)
            {
                array[i][j] = sou[i * n + j];
            }
        }
        return array;
    }
}
