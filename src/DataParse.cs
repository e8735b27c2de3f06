using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Engine;
using UnityEngine;

/// <summary>
/// Reflection-driven codec for fixed-layout records. Field order comes from Type.GetFields, and the
/// byte layout follows the StructLayout Pack value, little-endian or big-endian as BitConverter is
/// on the running platform.
/// </summary>
public class DataParse
{
		/// <summary>
		/// Cache of computed record sizes keyed by the type's short Name, so two record types with
		/// the same name in different namespaces share one entry and the first size computed wins.
		/// </summary>
		private static Dictionary<string, int> m_dicStructLength = new Dictionary<string, int>();
		/// <summary>
		/// Serialises a record into its wire bytes, padding each field to min(Pack, field
		/// alignment) and the total to a multiple of Pack. The whole record must fit in the
		/// 2048-byte scratch buffer, or MemCpy will index past its end.
		/// </summary>
		public static byte[] StructToBytes (object obj)
		{
				// Fixed scratch buffer; only the first num bytes are returned, trimmed at the end
				// of the method.
				byte[] array = new byte[2048];
				Type type = obj.GetType ();
				int num = 0;
				// num2 holds the alignment of the current field; each case sets it before the
				// shared padding step after the switch.
				int num2 = 1;
				int num3 = 0;
				// Packing only applies to sequential layouts with Pack above 1; anything else is
				// treated as byte-packed, so every field starts at the next free byte with no
				// padding.
				bool flag = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
				int num4 = (!flag) ? 1 : type.StructLayoutAttribute.Pack;
				System.Reflection.FieldInfo[] fields = type.GetFields ();
				for (int i = 0; i < fields.Length; i++) {
						System.Reflection.FieldInfo fieldInfo = fields [i];
						Type fieldType = fieldInfo.FieldType;
						byte[] destinationArray = null;
						string name = fieldType.Name;
						switch (name) {
								case "Int32":
							destinationArray = BitConverter.GetBytes ((int)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 4;
								break;
						case "UInt32":
								destinationArray = BitConverter.GetBytes ((uint)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 4;
								break;
						case "Single":
								destinationArray = BitConverter.GetBytes ((float)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 4;
								break;
						case "Byte":
								destinationArray = new byte[1];
								destinationArray [0] = (byte)type.GetField (fieldInfo.Name).GetValue (obj);
								num2 = 1;
								break;
						case "Int16":
								destinationArray = BitConverter.GetBytes ((short)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 2;
								break;
						case "UInt16":
								destinationArray = BitConverter.GetBytes ((ushort)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 2;
								break;
						case "Int64":
								destinationArray = BitConverter.GetBytes ((long)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 8;
								break;
						case "UInt64":
								destinationArray = BitConverter.GetBytes ((ulong)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 8;
								break;
						case "Char":
								destinationArray = BitConverter.GetBytes ((char)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 2;
								break;
						case "Double":
								destinationArray = BitConverter.GetBytes ((double)type.GetField (fieldInfo.Name).GetValue (obj));
								num2 = 8;
								break;
						case "Byte[]":
            {
                byte[] bytes = (byte[])type.GetField(fieldInfo.Name).GetValue(obj);
                int num5 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                // An attribute length of 0 or 1 means "use the array's own length", so unsized
                // byte arrays are written as-is. A sized field is zero-filled up to the attribute
                // length, and a longer source overflows the destination.
                num5 = ((num5 <= 1) ? (bytes != null ? bytes.Length : 0) : num5);
								destinationArray = new byte [num5];
                            if (bytes != null)
                            {
                                DataParse.MemCpy(destinationArray, bytes, 0);
                            }
								num2 = 1;
								break;
            }
        case "Byte[][]":
            {
                byte[][] array2 = (byte[][])type.GetField(fieldInfo.Name).GetValue(obj);
                int num6 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                // The attribute packs both dimensions into one short; the two SystemManager
                // helpers split it into row count and row length, so the field occupies rows *
                // columns bytes.
                int num7 = SystemManager.ReturnFrontValueInShort((short)num6);
                int num8 = SystemManager.ReturnBackValueInShort((short)num6);
                destinationArray = new byte[num7 * num8];
                            if (array2 != null)
                            {
                                // Missing rows or short rows leave zeros in their slots, so the
                                // output length is always rows * columns.
                                DataParse.TwoArrayToArray<byte>(array2, destinationArray, num7, num8);
                            }
                            num2 = 1;
                            break;
            }
        case "Int32[]":
            {
                int[] array3 = (int[])type.GetField(fieldInfo.Name).GetValue(obj);
                // Elements are first packed into a tight buffer, then copied into one sized by the
                // attribute, so a sized field is zero-padded at the end to its declared count.
                byte[] array4 = new byte[array3.Length * 4];
                int num9 = 0;
                for (int j = 0; j < array3.Length; j++)
                {
                    byte[] bytes2 = BitConverter.GetBytes(array3[j]);
                    DataParse.MemCpy(array4, bytes2, num9);
                    num9 += 4;
                }
                int num10 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                num10 = ((num10 <= 1) ? array3.Length : num10);
                destinationArray = new byte[num10 * 4];
                            if (array4 != null)
                            {
                                DataParse.MemCpy(destinationArray, array4, 0);
                            }
                            num2 = 4;
                            break;
            }
        case "UInt32[]":
            {
                uint[] array5 = (uint[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] array6 = new byte[array5.Length * 4];
                int num11 = 0;
                for (int k = 0; k < array5.Length; k++)
                {
                    byte[] bytes3 = BitConverter.GetBytes(array5[k]);
                    DataParse.MemCpy(array6, bytes3, num11);
                    num11 += 4;
                }
                int num12 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                num12 = ((num12 <= 1) ? array5.Length : num12);
                destinationArray = new byte[num12 * 4];
                            if (array6 != null)
                            {
                                DataParse.MemCpy(destinationArray, array6, 0);
                            }
                            num2 = 4;
                            break;
            }
        case "Int16[]":
            {
                short[] array7 = (short[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] array8 = new byte[array7.Length * 2];
                int num13 = 0;
                for (int l = 0; l < array7.Length; l++)
                {
                    byte[] bytes4 = BitConverter.GetBytes(array7[l]);
                    DataParse.MemCpy(array8, bytes4, num13);
                    num13 += 2;
                }
                int num14 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                num14 = ((num14 <= 1) ? array7.Length : num14);
                destinationArray = new byte[num14 * 2];
                            if (array8 != null)
                            {
                                DataParse.MemCpy(destinationArray, array8, 0);
                            }
                            num2 = 2;
                            break;
            }
        case "UInt16[]":
            {
                ushort[] array9 = (ushort[])type.GetField(fieldInfo.Name).GetValue(obj);
                byte[] array10 = new byte[array9.Length * 2];
                int num15 = 0;
                for (int m = 0; m < array9.Length; m++)
                {
                    byte[] bytes5 = BitConverter.GetBytes(array9[m]);
                    DataParse.MemCpy(array10, bytes5, num15);
                    num15 += 2;
                }
                int num16 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                num16 = ((num16 <= 1) ? array9.Length : num16);
                destinationArray = new byte[num16 * 2];
                            if (array10 != null)
                            {
                                DataParse.MemCpy(destinationArray, array10, 0);
                            }
                            num2 = 2;
                            break;
            }
        default:
                // Any type not named in the cases above falls here; a primitive type such as
                // Boolean or SByte is logged and skipped without writing bytes or advancing the
                // offset.
                num2 = 1;
                if (fieldType.IsPrimitive)
                {
                    Debug.LogError(" 打包错误！！！！   type.Name:" + type.Name);
                    continue;
                }
                if (!fieldType.HasElementType)
                {
                    // A nested record is serialised recursively; its alignment is that of its
                    // first field, per GetByteAlignNum.
                    destinationArray = DataParse.StructToBytes(type.GetField(fieldInfo.Name).GetValue(obj));
                    num2 = DataParse.GetByteAlignNum(fieldType);
                    break;
                }
                Type elementType = fieldType.GetElementType();
                // Each element of an array of records is aligned to the smaller of the pack value
                // and the element's first-field alignment. Example: Pack 4 and an element whose
                // first field is Int64 gives 4.
                num2 = Math.Min(num4, DataParse.GetByteAlignNum(elementType));
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                int structLength = DataParse.GetStructLength(elementType);
                Array array11 = (Array)type.GetField(fieldInfo.Name).GetValue(obj);
                // With no sized attribute the array's actual length is used; with a size, the
                // array must hold at least that many elements or GetValue throws.
                arrayLengthByAttribute = ((arrayLengthByAttribute <= 1) ? array11.Length : arrayLengthByAttribute);
                byte[] array12 = new byte[2048];
                int num17 = 0;
                for (int n = 0; n < arrayLengthByAttribute; n++)
                {
                    // Padding is counted relative to the start of the array, not the record. This
                    // matches the outer offset only when the array itself starts aligned, which
                    // the padding after the switch gives.
                    num3 = num17 % num2;
                    if (num3 != 0)
                    {
                        num17 += num2 - num3;
                    }
                    byte[] bytes6 = DataParse.StructToBytes(array11.GetValue(n));
                    DataParse.MemCpy(array12, bytes6, num17);
                    // The offset advances by the cached record length, not by bytes6.Length, so
                    // each element takes its declared size even if its serialised bytes are
                    // shorter.
                    num17 += structLength;
                }
                destinationArray = new byte[num17];
                DataParse.MemCpy(destinationArray, array12, 0, num17);
                array12 = null;
                break;
    }
    if (destinationArray == null)
    {
        Debug.LogError(" 打包错误！！！！   sou is null");
            }
    else
    {
        // Shared padding step: the field's alignment is capped at the pack value. Example: offset
        // 5, Int32 field, Pack 4 gives a remainder of 1, so 3 pad bytes and the field starts at 8.
        num2 = Math.Min(num4, num2);
        num3 = num % num2;
        if (num3 != 0)
        {
            num += num2 - num3;
        }
        DataParse.MemCpy(array, destinationArray, num);
        num += destinationArray.Length;
    }
            }
				// The record length is rounded up to a multiple of Pack. Example: 9 bytes with
				// Pack 4 becomes 12; with Pack 1 there is no change.
				num3 = num % num4;
				if (num3 != 0)
				{
						num += num4 - num3;
				}
				byte[] array13 = new byte[num];
				Array.Copy (array, array13, array13.Length);
				return array13;
		}

		/// <summary>
		/// Returns the alignment of a record as the size of its first field's element: 8, 4, 2 or
		/// 1. Byte and nested-record first fields count as 1. Throws if the type has no public
		/// fields.
		/// </summary>
		private static int GetByteAlignNum (Type type)
		{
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
		/// Deserialises bytes into a new instance of type. On any failure it logs the received and
		/// expected lengths, then rethrows.
		/// </summary>
		public static object BytesToStruct (byte[] receiveData, Type type)
		{
				object result;
				try {
						result = DataParse.StructBitConverter (receiveData, type);
				} catch (Exception ex) {
						Debug.LogError ("解析服务器数据出错，数据长度不一致！结构体名字：" + type.Name + "数据长度： " + receiveData.Length + "结构体长度：" + DataParse.GetStructLength (type));
						// Rethrowing with "throw ex" resets the exception's stack trace to this
						// line.
						throw ex;
				}
				return result;
		}
		/// <summary>
		/// Mirror of StructToBytes, walking fields in the same order with the same padding rules;
		/// it returns null if a field has an unsupported primitive type.
		/// </summary>
		private static object StructBitConverter(byte[] receiveData, System.Type type)
		{
            
			// Requires a parameterless constructor; for value types the result is a boxed struct
			// that the SetValue calls below mutate in place.
			object obj = Activator.CreateInstance (type);
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			bool flag = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
			int num4 = (!flag) ? 1 : type.StructLayoutAttribute.Pack;
			System.Reflection.FieldInfo[] fields = type.GetFields ();
			for (int i = 0; i < fields.Length; i++) {
				System.Reflection.FieldInfo fieldInfo = fields [i];
				Type fieldType = fieldInfo.FieldType;
				object value;
				string name = fieldType.Name;
				switch (name) {
				case "Int32":
					num2 = Math.Min (num4, 4);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToInt32 (receiveData, num);
					num += 4;


					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt32":
					num2 = Math.Min (num4, 4);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToUInt32 (receiveData, num);
					num += 4;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Single":
					num2 = Math.Min (num4, 4);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToSingle (receiveData, num);
					num += 4;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Byte":
					// Bytes have alignment 1, so no padding is applied before them.
					value = receiveData [num];
					num++;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Int16":
					num2 = Math.Min (num4, 2);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToInt16 (receiveData, num);
					num += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt16":
					num2 = Math.Min (num4, 2);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToUInt16 (receiveData, num);
					num += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Char":
					num2 = Math.Min (num4, 2);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToChar (receiveData, num);
					num += 2;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "UInt64":
					num2 = Math.Min (num4, 8);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToUInt64 (receiveData, num);
					num += 8;

					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Int64":
					num2 = Math.Min (num4, 8);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToInt64 (receiveData, num);
					num += 8;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Double":
					num2 = Math.Min (num4, 8);
					num3 = num % num2;
					if (num3 != 0) {
						num += num2 - num3;
					}
					value = BitConverter.ToDouble (receiveData, num);
					num += 8;
					type.GetField (fieldInfo.Name).SetValue (obj, value);
					break;
				case "Byte[]":
                {
						int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute (fieldInfo);
						byte[] array;
						// An unsized byte array swallows every remaining byte, so it must be the
						// last field; anything after it reads past the end.
						if (arrayLengthByAttribute <= 1) {
							int num5 = receiveData.Length - num;
							array = new byte[num5];
							Array.Copy (receiveData, num, array, 0, num5);
							num += num5;
						} else {
								array = new byte [arrayLengthByAttribute];
								for(int j = 0;j < arrayLengthByAttribute;j++)
								{
									array[j] = receiveData[num];
									num++;
								}
							}
						type.GetField(fieldInfo.Name).SetValue(obj, array);
						break;
            }
        case "Byte[][]":
            {
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                int arrayLength = SystemManager.ReturnFrontValueInShort((short)arrayLengthByAttribute);
                int num6 = SystemManager.ReturnBackValueInShort((short)arrayLengthByAttribute);
                byte[][] array2 = new byte[arrayLength][];
                for(int j = 0;j < arrayLength;j++)
                {
                    byte[] array3 = new byte[num6];
                    for(int k = 0;k < num6;k++)
                    {
                        array3[k] = receiveData[num];
                        num++;
                    }
                    array2[j] = array3;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array2);
                break;
            }
        case "Int32[]":
            {
                num2 = Math.Min(num4, 4);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                // An unsized numeric array takes as many whole elements as remain in the buffer,
                // and trailing bytes shorter than one element are left unread. Example: 10 bytes
                // left and Int32 elements gives 2 values.
                if (arrayLengthByAttribute <= 1)
                {
                    int num7 = receiveData.Length - num;
                    int num8 = num7 / 4;
                    int[] array4 = new int[num8];
                    for (int j = 0; j < num8; j++)
                    {
                        array4[j] = BitConverter.ToInt32(receiveData, num);
                        num += 4;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array4);
                    break;
                }
                // A sized array reads exactly the attribute count and throws if the buffer is
                // shorter.
                int[] array5 = new int[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array5[j] = BitConverter.ToInt32(receiveData, num);
                    num += 4;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array5);
                break;
            }
        case "UInt32[]":
            {
                num2 = Math.Min(num4, 4);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num9 = receiveData.Length - num;
                    int num10 = num9 / 4;
                    uint[] array6 = new uint[num10];
                    for (int j = 0; j < num10; j++)
                    {
                        array6[j] = BitConverter.ToUInt32(receiveData, num);
                        num += 4;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array6);
                    break;
                }
                uint[] array7 = new uint[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array7[j] = BitConverter.ToUInt32(receiveData, num);
                    num += 4;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array7);
                break;
            }
        case "Int16[]":
            {
                num2 = Math.Min(num4, 2);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num11 = receiveData.Length - num;
                    int num12 = num11 / 2;
                    short[] array8 = new short[num12];
                    for (int j = 0; j < num12; j++)
                    {
                        array8[j] = BitConverter.ToInt16(receiveData, num);
                        num += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array8);
                    break;
                }
                short[] array9 = new short[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array9[j] = BitConverter.ToInt16(receiveData, num);
                    num += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array9);
                break;
            }
        case "UInt16[]":
            {
                num2 = Math.Min(num4, 2);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num13 = receiveData.Length - num;
                    int num14 = num13 / 2;
                    ushort[] array10 = new ushort[num14];
                    for (int j = 0; j < num14; j++)
                    {
                        array10[j] = BitConverter.ToUInt16(receiveData, num);
                        num += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array10);
                    break;
                }
                ushort[] array11 = new ushort[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array11[j] = BitConverter.ToUInt16(receiveData, num);
                    num += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array11);
                break;
            }
        case "Char[]":
            {
                num2 = Math.Min(num4, 2);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num15 = receiveData.Length - num;
                    int num16 = num15 / 2;
                    char[] array12 = new char[num16];
                    for (int j = 0; j < num16; j++)
                    {
                        array12[j] = BitConverter.ToChar(receiveData, num);
                        num += 2;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array12);
                    break;
                }
                char[] array13 = new char[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array13[j] = BitConverter.ToChar(receiveData, num);
                    num += 2;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array13);
                break;
            }
        case "Int64[]":
            {
                num2 = Math.Min(num4, 8);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num17 = receiveData.Length - num;
                    int num18 = num17 / 8;
                    long[] array14 = new long[num18];
                    for (int j = 0; j < num18; j++)
                    {
                        array14[j] = BitConverter.ToInt64(receiveData, num);
                        num += 8;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array14);
                    break;
                }
                long[] array15 = new long[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array15[j] = BitConverter.ToInt64(receiveData, num);
                    num += 8;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array15);
                break;
            }
        case "UInt64[]":
            {
                num2 = Math.Min(num4, 8);
                num3 = num % num2;
                if (num3 != 0)
                {
                    num += num2 - num3;
                }
                int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                if (arrayLengthByAttribute <= 1)
                {
                    int num19 = receiveData.Length - num;
                    int num20 = num19 / 8;
                    ulong[] array16 = new ulong[num20];
                    for (int j = 0; j < num20; j++)
                    {
                        array16[j] = BitConverter.ToUInt64(receiveData, num);
                        num += 8;
                    }
                    type.GetField(fieldInfo.Name).SetValue(obj, array16);
                    break;
                }
                ulong[] array17 = new ulong[arrayLengthByAttribute];
                for (int j = 0; j < arrayLengthByAttribute; j++)
                {
                    array17[j] = BitConverter.ToUInt64(receiveData, num);
                    num += 8;
                }
                type.GetField(fieldInfo.Name).SetValue(obj, array17);
                break;
            }
        default:
                if(!fieldType.IsPrimitive)
                {
                    if (!fieldType.HasElementType)
                    {
                        num2 = Math.Min(num4, DataParse.GetByteAlignNum(fieldType));
                        num3 = num % num2;
                        if (num3 != 0)
                        {
                            num += num2 - num3;
                        }
                        // A nested record is cut out at its cached length and decoded recursively,
                        // so its errors are logged with the nested type's name before propagating.
                        int structLength = DataParse.GetStructLength(fieldType);
                        byte[] array18 = new byte[structLength];
                        Array.Copy(receiveData, num, array18, 0, structLength);
                        value = DataParse.BytesToStruct(array18, fieldType);
                        num += structLength;
                        type.GetField(fieldInfo.Name).SetValue(obj, value);
                        break;
                    }
                    else
                    {
                        Type elementType = fieldType.GetElementType();
                        num2 = Math.Min(num4, DataParse.GetByteAlignNum(elementType));
                        int structLength = DataParse.GetStructLength(elementType);
                        // Arrays of records are always read at the attribute count, which can be
                        // 0. Unlike serialising, there is no fallback to the remaining length.
                        int arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                        Array array19 = Array.CreateInstance(elementType, arrayLengthByAttribute);
                        for(int j = 0;j < arrayLengthByAttribute;j++)
                        {
                            num3 = num % num2;
                            if (num3 != 0)
                            {
                                num += num2 - num3;
                            }
                            byte[] array20 = new byte[structLength];
                            Array.Copy(receiveData, num, array20, 0, structLength);
                            value = DataParse.BytesToStruct(array20, elementType);
                            array19.SetValue(value, j);
                            num += structLength;
                        }
                        
                        type.GetField(fieldInfo.Name).SetValue(obj, array19);
                        break;
                    }
                    
                }
                else
                {
                    Debug.LogError(" DataParse解析包的时候错误！！ " + fieldType.Name);
                    return null;
                }
      }
		
        }
        return obj;
		}
    /// <summary>
    /// Generic helper that decodes arrayLength consecutive records of elementType from start,
    /// advancing start by the record length each time without alignment padding.
    /// </summary>
    private static object GetStructValue<T>(int arrayLength, Type elementType, ref int start, byte[] receiveData) where T : struct
    {
        int structLength = DataParse.GetStructLength(elementType);
        T[] array = new T[arrayLength];
        for(int i = 0;i < arrayLength;i++)
        {
            byte[] array2 = new byte[structLength];
            Array.Copy(receiveData, start, array2, 0, structLength);
            array[i] = (T)((object)DataParse.BytesToStruct(array2, elementType));
            start += structLength;
        }
        return array;
    }
    public static int GetStructLength<T>()
    {
        return DataParse.GetStructLength(typeof(T));
    }
    /// <summary>
    /// Computes the padded byte size of a record from attribute lengths rather than values, and
    /// caches it by type name. Variable-length fields with no attribute therefore count as 0 bytes.
    /// </summary>
    public static int GetStructLength(Type type)
    {
        if (DataParse.m_dicStructLength.ContainsKey(type.Name))
        {
            return DataParse.m_dicStructLength[type.Name];
        }
        System.Reflection.FieldInfo[] fields = type.GetFields();
        bool flag = type.StructLayoutAttribute.Pack > 1 && type.StructLayoutAttribute.Value == LayoutKind.Sequential;
        int num = flag ? type.StructLayoutAttribute.Pack : 1;
        int num2 = 0;
        int num3 = 0;
        // num4 is the alignment of the current field; num3 is the running offset; num is the pack
        // value.
        int num4 = 1;
        int num5 = 0;
        for(int i = 0;i < fields.Length;i++)
        {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            Type fieldType = fieldInfo.FieldType;
            int arrayLengthByAttribute = 0;
            num2 = 0;
            string name = fieldType.Name;
            switch (name)
            {
                case "Int32":
                case "UInt32":
                case "Single":
                    num2 = 4;
                    num4 = 4;
                    break;
                case "Byte":
                    num2 = 1;
                    num4 = 1;
                    break;
                case "Int16":
                case "UInt16":
                case "Char":
                    num2 = 2;
                    num4 = 2;
                    break;
                case "Int64":
                case "UInt64":
                case "Double":
                    num2 = 8;
                    num4 = 8;
                    break;
                case "Byte[]":
                {
                    int num6 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    // An unsized byte array counts as 0 bytes here, although serialising writes
                    // its full contents.
                    num2 = num6;
                    num4 = 1;
                    break;
                }
                case "Int32[]":
                case "UInt32[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    num2 = arrayLengthByAttribute * 4;
                    num4 = 4;
                    break;
                case "Int16[]":
                case "UInt16[]":
                case "Char[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    num2 = arrayLengthByAttribute * 2;
                    num4 = 2;
                    break;
                case "Int64[]":
                case "UInt64[]":
                    arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                    num2 = arrayLengthByAttribute * 8;
                    num4 = 8;
                    break;
                case "Byte[][]":
                    {
                        int num7 = DataParse.GetArrayLengthByAttribute(fieldInfo);
                        int num8 = SystemManager.ReturnFrontValueInShort((short)num7);
                        int num9 = SystemManager.ReturnBackValueInShort((short)num7);
                        num2 = num8 * num9;
                        num4 = 1;
                        break;
                    }
                default:
                    if (!fieldType.IsPrimitive)
                    {
                        if (!fieldType.HasElementType)
                        {
                            num4 = Math.Min(num, DataParse.GetByteAlignNum(fieldType));
                            num5 = num3 % num4;
                            if (num5 != 0)
                            {
                                num3 += num4 - num5;
                            }
                            num2 = DataParse.GetStructLength(fieldType);
                        }
                        else
                        {
                            Type elementType = fieldType.GetElementType();
                            num4 = Math.Min(num, DataParse.GetByteAlignNum(elementType));
                            num5 = num3 % num4;
                            if (num5 != 0)
                            {
                                // The array starts aligned, as StructToBytes writes it.
                                num3 += num4 - num5;
                            }
                            arrayLengthByAttribute = DataParse.GetArrayLengthByAttribute(fieldInfo);
                            num2 = arrayLengthByAttribute * DataParse.GetStructLength(elementType);
                        }
                    }
                    else
                    {
                        global::UnityEngine.Debug.LogError(" 获取类型的长度错误！！  type.Name:" + type.Name + "  fieldType.Name:" + fieldType.Name);
                        num2 = 0;
                    }
                    // Overwriting num4 with 1 makes the shared step below a no-op for nested
                    // records and record arrays, leaving only the padding applied inside this
                    // branch.
                    num4 = 1;
                    break;
            }
            num4 = Math.Min(num, num4);
            num5 = num3 % num4;
            if (num5 != 0)
            {
                num3 += num4 - num5;
            }
            num3 += num2;
        }
        // The total is rounded up to a multiple of Pack, as in StructToBytes, so the two sizes
        // agree for fixed-size records.
        num5 = num3 % num;
        if (num5 != 0)
        {
            num3 += num - num5;
        }
        int num10 = num3;
        // Recursive calls for nested types may already have added this name, so the key is checked
        // again before adding to avoid a duplicate-key exception.
        if (!DataParse.m_dicStructLength.ContainsKey(type.Name))
        {
            DataParse.m_dicStructLength.Add(type.Name, num10);
        }
        return num10;
    }
    public static T BytesToStruct<T>(byte[] receiveData) where T : struct
    {
        Type typeFromHandle = typeof(T);
        return (T)((object)DataParse.BytesToStruct(receiveData, typeFromHandle));
    }
    /// <summary>
    /// Splits data at dataLength: it returns the first dataLength bytes and puts the rest in msg.
    /// It throws if dataLength exceeds data.Length.
    /// </summary>
    public static byte[] ReceiveData(byte[] data, out byte[] msg, int dataLength)
    {
        byte[] array = new byte[dataLength];
        byte[] array2 = new byte[data.Length - dataLength];
        Array.Copy(data, 0, array, 0, dataLength);
        Array.Copy(data, dataLength, array2, 0, data.Length - dataLength);
        msg = array2;
        return array;
    }
    public static byte[] CopyHeadMsgData(byte[] data, int dataLength)
    {
        byte[] array = new byte[dataLength];
        Array.Copy(data, 0, array, 0, dataLength);
        return array;
    }
    /// <summary>
    /// Decodes back-to-back records of the cached length; a trailing partial record is ignored. One
    /// buffer is reused for every element, which works only because decoding copies values out of
    /// it.
    /// </summary>
    public static List<T> BytesToStructList<T>(byte[] mainMsg) where T : struct
    {
        int structLength = DataParse.GetStructLength<T>();
        List<T> list = new List<T>();
        if (mainMsg.Length <= 0)
        {
            return list;
        }
    
        byte[] array = new byte[structLength];
        // A cached length of 0 makes this division throw for any non-empty input.
        for (int i = 0; i < mainMsg.Length / structLength; i++)
        {           
            Array.Copy(mainMsg, i * structLength, array, 0, structLength);
            T item = DataParse.BytesToStruct<T>(array);
            list.Add(item);
        }
        return list;
    }
    /// <summary>
    /// Each record is copied at its fixed cached length. This throws if StructToBytes returns fewer
    /// bytes, for example when an unsized array is shorter than expected.
    /// </summary>
    public static byte[] StructListToBytes<T>(List<T> structList) where T : struct
    {
        int count = structList.Count;
        int structLength = DataParse.GetStructLength<T>();
        byte[] array = new byte[structLength * count];
        for (int i = 0; i < count; i++)
        {
            byte[] array2 = DataParse.StructToBytes(structList[i]);
            Array.Copy(array2, 0, array, structLength * i, structLength);
        }
        return array;
    }
    /// <summary>
    /// Variable-length variant: records are concatenated at their actual serialised lengths, so it
    /// suits records containing unsized arrays.
    /// </summary>
    public static byte[] StructListToBytesEx<T>(List<T> structList) where T : struct
    {
        List<byte[]> list = new List<byte[]>();
        int num = 0;
        
        for (int i = 0; i < structList.Count; i++)
        {
            byte[] array = DataParse.StructToBytes(structList[i]);
            num += array.Length;
            list.Add(array);
        }
        byte[] array2 = new byte[num];
        int num2 = 0;
        
        for (int j = 0; j < list.Count; j++)
        {
            Array.Copy(list[j], 0, array2, num2, list[j].Length);
            num2 += list[j].Length;
        }
        return array2;
    }
    /// <summary>
    /// Reads the element count from MyTypeAttribute.Pet, returning 0 when the field carries no such
    /// attribute. Callers treat 0 and 1 alike as unsized.
    /// </summary>
    private static int GetArrayLengthByAttribute(System.Reflection.MemberInfo mi)
    {
        Attribute[] customAttributes = Attribute.GetCustomAttributes(mi);
        int result = 0;
        for (int i = 0; i < customAttributes.Length; i++)
        {
            if (customAttributes[i].GetType() == typeof(MyTypeAttribute))
            {
                result = (customAttributes[i] as MyTypeAttribute).Pet;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Copies byteArray into a zero-filled array of length; this throws if byteArray is longer than
    /// length.
    /// </summary>
    public static byte[] InitByteArray(byte[] byteArray, int length)
    {
        byte[] array = new byte[length];
        Array.Copy(byteArray, 0, array, 0, byteArray.Length);
        return array;
    }
    public static bool IsFacesDefined(string Value)
    {
        int num = 0;
        // True only for integer strings of 60 or less, negatives included.
        return int.TryParse(Value, out num) && num <= 60;
    }
    /// <summary>
    /// Copies all of sou into des at start, with no bounds check, so an overflow throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static void MemCpy(byte[] des, byte[] sou, int start)
    {
        for(int i = 0;i < sou.Length;i++)
        {
            des[start + i] = sou[i];
        }
    }
    public static void MemCpy(byte[] des, byte[] sou, int start, int length)
    {
        for(int i = 0;i < length;i++)
        {
            des[start + i] = sou[i];
        }
    }
    /// <summary>
    /// Unlike the other overloads, this one silently does nothing when either range would overflow.
    /// </summary>
    public static void MemCpy(byte[] des, byte[] sou, int start1, int start2, int length)
    {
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
    /// Flattens a row-major m-by-n grid into des, truncated to des.Length; missing or short rows
    /// leave des untouched at those slots.
    /// </summary>
    public static void TwoArrayToArray<T>(T[][] sou, T[] des, int m, int n)
    {
        int num = Math.Min(m * n, des.Length);
        for(int i = 0;i < num;i++)
        {
            T[] row = (i / n < sou.Length) ? sou[i / n] : null;
            if (row != null && i % n < row.Length)
            {
                des[i] = row[i % n];
            }
        }
    }
    /// <summary>
    /// Inverse of TwoArrayToArray; sou must hold at least m*n elements, or indexing throws.
    /// </summary>
    public static T[][] ArrayToTwoArray<T>(T[] sou, int m, int n)
    {
        int num = sou.Length;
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
