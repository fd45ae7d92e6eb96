/*
 * Wraps one native file or device handle for synchronous I/O through the Win32-style CreateFile,
 * ReadFile, WriteFile, DeviceIoControl and CloseHandle exports of coredll.dll. CreateFile stores
 * the handle in FileHandle, the read, write and control methods then use it, and Close releases
 * it. A value of -1 in FileHandle marks no open handle, and each I/O method checks for it before
 * calling out. Byte-count methods return -1 on a closed handle or a failed call, and bool methods
 * return false. The enums hold flag values that are passed unchanged as the uint arguments of
 * CreateFile.
 */
using System;
using System.Runtime.InteropServices;
namespace Fentetor.Common
{
    public class DriverIO
    {
        /// <summary>
        /// Returns false for an empty name without touching FileHandle, so a handle from an earlier
        /// open is kept; any other name closes that handle first. Security attributes and template
        /// handle are always passed as 0.
        /// </summary>
        public bool CreateFile(string lpFileName, GenericAccessRights dwDesiredAccess, ShareMode dwShareMode, CreationDisposition dwCreationDisposition, FileAttrib dwFlagsAndAttributes)
        {
            if (lpFileName != "")
            {
                this.Close();
                this.FileHandle = DriverIO.ImportedFunctions.CreateFile(lpFileName, (uint) dwDesiredAccess, (uint) dwShareMode, 0u, (uint) dwCreationDisposition, (uint) dwFlagsAndAttributes, 0u);
                // CreateFile signals failure with INVALID_HANDLE_VALUE. FileHandle keeps that
                // value, so later I/O returns -1 until an open succeeds.
                if (this.FileHandle == new IntPtr(InvalidHandleValue))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends the whole WriteBuffer and offers the whole ReadBuffer for output; a null buffer
        /// returns false without calling the driver. The returned byte count is dropped, so use
        /// DeviceIOControl_BytesRead when it is needed.
        /// </summary>
        public bool DeviceIOControl(uint IOControlCode, ref byte[] WriteBuffer, ref byte[] ReadBuffer)
        {
            return WriteBuffer != null && ReadBuffer != null && this.DeviceIOControl(IOControlCode, ref WriteBuffer, WriteBuffer.Length, ref ReadBuffer, ReadBuffer.Length);
        }
        /// <summary>
        /// Same as the bool form but returns the driver's byte count, or -1 for a null buffer, a
        /// closed handle or a failed call.
        /// </summary>
        public int DeviceIOControl_BytesRead(uint IOControlCode, ref byte[] WriteBuffer, ref byte[] ReadBuffer)
        {
            if (WriteBuffer != null && ReadBuffer != null)
            {
                return this.DeviceIOControl_BytesRead(IOControlCode, ref WriteBuffer, WriteBuffer.Length, ref ReadBuffer, ReadBuffer.Length);
            }
            return -1;
        }
        /// <summary>
        /// The lengths are passed as given and are not checked against the arrays, so they must not
        /// exceed the array sizes. Overlapped is 0, so the call completes before returning.
        /// </summary>
        public bool DeviceIOControl(uint IOControlCode, ref byte[] WriteBuffer, int WriteBufferLength, ref byte[] ReadBuffer, int ReadBufferLength)
        {
            uint bytesReturned = 0u;
            return this.FileHandle != new IntPtr(InvalidHandleValue) && DriverIO.ImportedFunctions.DeviceIoControl(this.FileHandle, IOControlCode, WriteBuffer, (uint) WriteBufferLength, ReadBuffer, (uint) ReadBufferLength, ref bytesReturned, 0u);
        }
        public int DeviceIOControl_BytesRead(uint IOControlCode, ref byte[] WriteBuffer, int WriteBufferLength, ref byte[] ReadBuffer, int ReadBufferLength)
        {
            uint bytesReturned = 0u;
            if (this.FileHandle == new IntPtr(InvalidHandleValue))
            {
                return -1;
            }
            if (DriverIO.ImportedFunctions.DeviceIoControl(this.FileHandle, IOControlCode, WriteBuffer, (uint) WriteBufferLength, ReadBuffer, (uint) ReadBufferLength, ref bytesReturned, 0u))
            {
                // bytesReturned is set by the driver and can be smaller than ReadBufferLength.
                return (int) bytesReturned;
            }
            return -1;
        }
        /// <summary>
        /// Reads up to buffer.Length bytes and returns the count actually read, which can be less,
        /// or -1 on a null buffer, a closed handle or a failure.
        /// </summary>
        public int ReadFile(byte[] buffer)
        {
            if (buffer != null)
            {
                return this.ReadFile(buffer, buffer.Length);
            }
            return -1;
        }
        public int ReadFile(byte[] buffer, int BytesToRead)
        {
            uint bytesRead = 0u;
            if (this.FileHandle == new IntPtr(InvalidHandleValue))
            {
                return -1;
            }
            if (DriverIO.ImportedFunctions.ReadFile(this.FileHandle, buffer, (uint) BytesToRead, ref bytesRead, 0u))
            {
                return (int) bytesRead;
            }
            return -1;
        }
        public bool Close()
        {
            // Closing an unopened handle counts as success. FileHandle is reset to -1, so a
            // second Close or later I/O does not pass the closed handle again.
            bool closed = this.FileHandle == new IntPtr(InvalidHandleValue) || DriverIO.ImportedFunctions.CloseHandle(this.FileHandle);
            this.FileHandle = new IntPtr(InvalidHandleValue);
            return closed;
        }
        /// <summary>
        /// Writes the whole buffer and returns the count written, or -1 on a null buffer, a closed
        /// handle or a failure.
        /// </summary>
        public int WriteFile(byte[] buffer)
        {
            if (buffer != null)
            {
                return this.WriteFile(buffer, buffer.Length);
            }
            return -1;
        }
        public int WriteFile(byte[] buffer, int BytesToWrite)
        {
            uint bytesWritten = 0u;
            if (this.FileHandle == new IntPtr(InvalidHandleValue))
            {
                return -1;
            }
            if (DriverIO.ImportedFunctions.WriteFile(this.FileHandle, buffer, (uint) BytesToWrite, ref bytesWritten, 0u))
            {
                return (int) bytesWritten;
            }
            return -1;
        }

        /// <summary>
        /// Matches the Win32 INVALID_HANDLE_VALUE, so FileHandle holds the same value before any
        /// open and after a failed one.
        /// </summary>
        private const int InvalidHandleValue = -1;
        public IntPtr FileHandle = new IntPtr(InvalidHandleValue);
        /// <summary>
        /// Raw imports; lpSecurityAttributes, hTemplateFile and lpOverlapped are declared as uint,
        /// and callers pass 0 for none.
        /// </summary>
        private static class ImportedFunctions
        {
            [DllImport("coredll.dll", EntryPoint = "CreateFile")]
            public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, uint lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, uint hTemplateFile);
            [DllImport("coredll.dll", EntryPoint = "WriteFile")]
            public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, ref uint lpNumberOfBytesWritten, uint lpOverlapped);
            [DllImport("coredll.dll", EntryPoint = "ReadFile")]
            public static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, ref uint lpNumberOfBytesRead, uint lpOverlapped);
            [DllImport("coredll.dll", EntryPoint = "DeviceIoControl")]
            public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, byte[] lpInBuffer, uint nInBufferSize, byte[] lpOutBuffer, uint nOutBufferSize, ref uint lpBytesReturned, uint lpOverlapped);
            [DllImport("coredll.dll", EntryPoint = "CloseHandle")]
            public static extern bool CloseHandle(IntPtr hObject);
        }
    }
    /// <summary>
    /// Codes passed unchanged as dwCreationDisposition.
    /// </summary>
    public enum CreationDisposition : uint
    {
        CreateNew = 1u,
        CreateAlways = 2u,
        OpenExisting = 3u,
        OpenAlways = 4u,
        TruncateExisting = 5u,
        OpenForLoader = 6u
    }
    /// <summary>
    /// Attribute and flag bits for dwFlagsAndAttributes. Every value except None is a single bit,
    /// so values can be combined with |.
    /// </summary>
    public enum FileAttrib : uint
    {
        None = 0u,
        Archive = 32u,
        Encrypted = 16384u,
        Hidden = 2u,
        Normal = 128u,
        Offline = 4096u,
        ReadOnly = 1u,
        System = 4u,
        Temporary = 256u,
        FlagBackupSemantics = 33554432u,
        FlagDeleteOnClose = 67108864u,
        FlagNoBuffering = 536870912u,
        FlagOpenNoRecall = 1048576u,
        FlagPOSIXSemantics = 16777216u,
        FlagOpenReparsePoint = 2097152u,
        FlagOverlapped = 1073741824u,
        FlagRandomAccess = 268435456u,
        FlagSequentialScan = 134217728u,
        FlagWriteThrough = 2147483648u
    }
    /// <summary>
    /// Access bits for dwDesiredAccess; ReadWrite is Read | Write.
    /// </summary>
    public enum GenericAccessRights : uint
    {
        Read = 2147483648u,
        Write = 1073741824u,
        Execute = 536870912u,
        All = 268435456u,
        ReadWrite = 3221225472u
    }
    /// <summary>
    /// Share bits for dwShareMode; ReadWrite is Read | Write, and None denies other opens while the
    /// handle is held.
    /// </summary>
    public enum ShareMode : uint
    {
        None = 0u,
        Read = 1u,
        Write = 2u,
        Delete = 4u,
        ReadWrite = 3u
    }
}
