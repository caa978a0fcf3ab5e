using System;
using System.Runtime.InteropServices;

namespace SelreBex
{
    /// <summary>
    /// Marshals between raw bytes and value types for fixed binary layouts. S must be a struct that
    /// Marshal can lay out.
    /// </summary>
    internal static class StructConverter
    {
        /// <summary>
        ///     Kopiere Byte Arrray Inhalt in Struct
        /// </summary>
        /// <typeparam name="S"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static S CopyByteArrayToStruct<S>(byte[] data)
        {
            Type structType = typeof(S);
            if (data == null)
                throw new ArgumentNullException("data");
            if (structType == null)
                throw new ArgumentNullException("structType");
            if (!structType.IsValueType)
                throw new ArgumentException("structType");
            // The array may be longer than the struct; only the first SizeOf bytes are read. A
            // shorter array is rejected before any unmanaged read.
            int length = Marshal.SizeOf(structType);
            if (data.Length < length)
                throw new ArgumentException("array");
            S result;
            // The array is pinned so the GC cannot move it while PtrToStructure reads from its
            // address. The finally block always unpins it, even if marshalling throws.
            GCHandle gcHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                result = (S) Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), structType);
            }
            finally
            {
                if (gcHandle.IsAllocated) gcHandle.Free();
            }
            return result;
        }

        /// <summary>
        /// Kopiere Struct Inhalt in ein Byte []
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] CopyStructToByteArray<S>(S str)
        {
            // SizeOf gives the unmanaged size, which can differ from the managed size when the
            // struct has marshalling attributes.
            var arrLen = Marshal.SizeOf<S>(str);


            byte[] arr = new byte[arrLen];

            IntPtr ptr = Marshal.AllocHGlobal(arrLen);
            try
            {
                // Passing false leaves the block alone before writing: it comes fresh from
                // AllocHGlobal, with no old structure in it to free.
                Marshal.StructureToPtr<S>(str, ptr, false);
                Marshal.Copy(ptr, arr, 0, arrLen);
            }
            finally
            {
                // The block is freed also when StructureToPtr or Copy throws.
                Marshal.FreeHGlobal(ptr);
            }
            return arr;
        }
    }
}
