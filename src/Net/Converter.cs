using System;

namespace Net
{
    /// <summary>
    /// Class Converter.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        public static int GetBigEndian(int value)
        {
            // On a little-endian host the bytes are reversed. On a big-endian host the value is
            // already in big-endian order and is returned as is.
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt16.</returns>
        public static UInt16 GetBigEndian(UInt16 value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt32.</returns>
        public static UInt32 GetBigEndian(UInt32 value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int64.</returns>
        public static Int64 GetBigEndian(Int64 value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Double.</returns>
        public static double GetBigEndian(double value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the big endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Single.</returns>
        public static float GetBigEndian(float value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }
            else
            {
                return value;
            }
        }
        /// <summary>
        /// Gets the little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        public static int GetLittleEndian(int value)
        {
            // This mirrors GetBigEndian: it does nothing on little-endian hosts and swaps on
            // big-endian ones.
            if (BitConverter.IsLittleEndian)
            {
                return value;
            }
            return swapByteOrder(value);
        }
        /// <summary>
        /// Gets the little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt32.</returns>
        public static UInt32 GetLittleEndian(UInt32 value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return value;
            }
            return swapByteOrder(value);
        }
        /// <summary>
        /// Gets the little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt16.</returns>
        public static UInt16 GetLittleEndian(UInt16 value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return value;
            }
            return swapByteOrder(value);
        }
        /// <summary>
        /// Gets the little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Double.</returns>
        public static double GetLittleEndian(double value)
        {
            if (BitConverter.IsLittleEndian)
            {
                return value;
            }
            return swapByteOrder(value);
        }
        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int32.</returns>
        private static int swapByteOrder(int value)
        {
            // Masking through UInt32 makes the right shifts logical, so the sign bit does not
            // spread. For example, 0x12345678 becomes 0x78563412, and 0x80000000 becomes
            // 0x00000080.
            int result = (int)(((UInt32)value & 0xFF) << 24 |
                ((UInt32)value & 0xFF00) << 8 |
                ((UInt32)value & 0xFF0000) >> 8 |
                ((UInt32)value & 0xFF000000) >> 24);
            return result;
        }

        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Int64.</returns>
        private static Int64 swapByteOrder(Int64 value)
        {
            UInt64 val = (UInt64)value;
            // Working in UInt64 avoids sign extension on the right shifts. For example,
            // 0x0102030405060708 becomes 0x0807060504030201.
            UInt64 result = ((val & 0xff) << 56) |
                ((val & 0xff00) << 40) |
                ((val & 0xff0000) << 24) |
                ((val & 0xff000000) << 8) |
                ((val & 0xff00000000) >> 8) |
                ((val & 0xff0000000000) >> 24) |
                ((val & 0xff000000000000) >> 40) |
                ((val & 0xff00000000000000) >> 56);
            return (Int64)result;
        }

        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt16.</returns>
        private static UInt16 swapByteOrder(UInt16 value)
        {
            // The shifts produce an int, which is cast back to UInt16. For example, 0x1234 becomes
            // 0x3412.
            return (UInt16)(((value & 0xFF) << 8) |
                ((value & 0xFF00) >> 8));
        }

        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.UInt32.</returns>
        private static UInt32 swapByteOrder(UInt32 value)
        {
            // For example, 0xAABBCCDD becomes 0xDDCCBBAA, and applying the swap twice returns the
            // input.
            UInt32 result = ((value & 0xFF) << 24) |
                ((value & 0xFF00) << 8) |
                ((value & 0xFF0000) >> 8) |
                ((value & 0xFF000000) >> 24);
            return result;
        }
        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Double.</returns>
        private static double swapByteOrder(double value)
        {
            // A double is swapped through its 8 raw bytes. The result is the reversed bit pattern,
            // meaningful only as bytes to be sent, not as a number.
            byte[] data = BitConverter.GetBytes(value);
            // Array.Reverse works in place on the copy returned by GetBytes.
            Array.Reverse(data, 0, data.Length);
            return BitConverter.ToDouble(data, 0);
        }
        /// <summary>
        /// Swaps the byte order.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.Single.</returns>
        private static float swapByteOrder(float value)
        {
            // A float is swapped the same way through its 4 bytes.
            byte[] data = BitConverter.GetBytes(value);
            Array.Reverse(data, 0, data.Length);
            return BitConverter.ToSingle(data, 0);
        }
    }
}
