/*
 * Manages one native memory block of fixed Size, created by CStructBuilder.dll and addressed by an
 * opaque handle. Set copies bytes in at an offset, SetStruct stores another builder's handle at an
 * offset, and Get copies bytes out. Set and Get check start + length against Size before the
 * native call. The block lives until Destroy or finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace Fentetor.Common
{
    /// <summary>
    /// Owns a native block allocated by CStructBuilder.dll; the handle is freed by Destroy or, when
    /// Destroy was not called, by the finalizer.
    /// </summary>
    public class StructBuilder
    {
        public StructBuilder(int size)
        {
            this.Size = size;
            this.Handle = StructBuilder.dll.Create(size);
        }

        ~StructBuilder()
        {
            StructBuilder.dll.Delete(this.Handle);
        }

        public void Destroy()
        {
            StructBuilder.dll.Delete(this.Handle);
            // Without this, the finalizer would call Delete on the same handle a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies at most Size bytes of data; start + length past the end of the block throws.
        /// </summary>
        public void Set(int start, byte[] data)
        {
            this.Set(start, data, System.Math.Min(data.Length, this.Size));
        }

        public void Set(int start, byte[] data, int length)
        {
            if (start + length > this.Size)
            {
                throw new Exception("StructBuilder.Set(int,byte[],int): Data length is greater than allocated size.");
            }
            StructBuilder.dll.Set(this.Handle, start, data, length);
        }

        /// <summary>
        /// Writes data's handle, not its bytes, at start, so data's block must not be destroyed or
        /// collected while this block refers to it; no bounds check is done here.
        /// </summary>
        public void SetStruct(int start, StructBuilder data)
        {
            this.SetStruct(start, data.GetHandle());
        }

        private void SetStruct(int start, IntPtr data)
        {
            StructBuilder.dll.Set_Pointer(this.Handle, start, data);
        }

        public int GetSize()
        {
            return this.Size;
        }

        public IntPtr GetHandle()
        {
            return this.Handle;
        }

        public void Get(int start, ref byte[] buff)
        {
            // Reads min(buff.Length, Size) bytes into buff. With start above 0, that length can
            // still pass Size and throw. Example: Size 8, an 8-byte buff and start 2 give 10 > 8.
            this.Get(start, System.Math.Min(buff.Length, this.Size), ref buff);
        }

        public void Get(int start, int length, ref byte[] buff)
        {
            // Example: with Size 8, start 4 and length 4 read bytes 4 to 7, while length 5 throws.
            if (start + length > this.Size)
            {
                throw new Exception("StructBuilder.Get(int,int,ref byte[]): Start + Length > Size");
            }
            StructBuilder.dll.Get(this.Handle, start, length, buff);
        }

        private IntPtr Handle;
        private int Size;

        private static class dll
        {
            [DllImport("CStructBuilder.dll", EntryPoint = "Create")]
            public static extern IntPtr Create(int size);
            [DllImport("CStructBuilder.dll", EntryPoint = "Delete")]
            public static extern void Delete(IntPtr handle);
            [DllImport("CStructBuilder.dll", EntryPoint = "Set")]
            public static extern void Set(IntPtr handle, int start, byte[] data, int length);
            [DllImport("CStructBuilder.dll", EntryPoint = "Set_Pointer")]
            public static extern void Set_Pointer(IntPtr handle, int start, IntPtr data);
            [DllImport("CStructBuilder.dll", EntryPoint = "Get")]
            public static extern void Get(IntPtr handle, int start, int length, byte[] data);
            [DllImport("CStructBuilder.dll", EntryPoint = "Get_Pointer")]
            public static extern IntPtr Get_Pointer(IntPtr handle, int start);
        }
    }
}
