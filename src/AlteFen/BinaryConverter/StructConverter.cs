using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlteFen.BinaryConverter
{
    internal static class StructConverter
    {
        /// <summary>
        /// Copies a raw byte array of a known length into a structure of identical size. Note, the length of the byte array should
        /// match the size of the specified structure type (you can can use Marshal.SizeOf(Type)), else an exception is thrown.
        /// Obviously, one should assure that the structure is in fact compatible with this re-interpretation to alleviate errors.
        /// </summary>
        /// <typeparam name="S">Destination structure type</typeparam>
        /// <param name="data">Source byte array to copy from</param>
        /// <returns>Instance of structure type S with all fields populated from the input data.</returns>
        internal static S CopyByteArrayToStruct<S>(byte[] data)
        {
            // Reads the struct directly from the start of the array; extra bytes after the struct
            // are ignored.
            var structType = typeof(S);

            if (data == null) throw new ArgumentNullException("data");
            if (structType == null) throw new ArgumentNullException("structType");
            if (!structType.IsValueType) throw new ArgumentException("structType");

            int structSize = Marshal.SizeOf(structType);
            // A shorter array would make PtrToStructure read past the end, so it is rejected.
            if (data.Length < structSize) throw new ArgumentException("array");

            S str;
            // The array is pinned so the garbage collector cannot move it while it is read through
            // its address.
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);

            try
            {
                str = (S)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), structType);
            }
            finally
            {
                // The handle is freed in finally so the array is unpinned even when marshalling
                // throws.
                if (handle.IsAllocated) handle.Free();
            }

            return str;
        }

        /// <summary>
        /// Note, the temporary handler created and disposed inside this method does not prevent serious troubles in case
        /// the structure contains types of StringBuilder as members, because they are intentionally weak referenced by the framework.
        /// This means, that CLR Garbage Collector is not aware of any references to this types during complete allocation time.
        /// Thus, GC may claim and free allocated space of objects without intervention of Handler. 
        /// </summary>
        /// <typeparam name="S">Type of the structure to copy from</typeparam>
        /// <param name="str">Structure to copy from</param>
        /// <returns>Byte array containing a binary representation of the structure</returns>
        internal static byte[] CopyStructToByteArray<S>(S str)
        {
            int size = Marshal.SizeOf(str);
            byte[] data = new byte[size];

            IntPtr pnt = Marshal.AllocHGlobal(size);

            try
            {
                // The false argument leaves the fresh AllocHGlobal block alone: it holds no old
                // structure to free.
                Marshal.StructureToPtr(str, pnt, false);
                Marshal.Copy(pnt, data, 0, size);
            }
            finally
            {
                // The unmanaged block is freed also when marshalling throws.
                Marshal.FreeHGlobal(pnt);
            }

            return data;
        }
    }
}
