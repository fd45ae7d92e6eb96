/*
 * Lays out a 150-byte query record in a StructBuilder: a 4-byte OID at offset 0, a link to the
 * device name at offset 4, and data from offset 8. The name is held in a separate StructBuilder,
 * and SetStruct attaches it at offset 4. GetBytes and SetBytes copy the whole record out or in,
 * including whatever that link holds.
 */
using System;
using System.Text;

using Fentetor.Common;

namespace Fentetor.Imported
{
    public class NDISUIO_QUERY_OID
    {
        StructBuilder m_ptcDeviceName;
        StructBuilder cStruct;
        UnicodeEncoding encoding=new UnicodeEncoding();

        public NDISUIO_QUERY_OID()
        {
            // 150 bytes leaves 142 bytes of data room after the OID and the name link.
            cStruct = new StructBuilder(150);
            m_ptcDeviceName = new StructBuilder(2);
        }

        public UInt32 Oid
        {
            get
            {
                byte[] data = new byte[4];
                cStruct.Get(0, 4, ref data);
                // The getter and setter pass the same flag to FentetorMath, so a value written
                // through Oid reads back unchanged.
                return (uint)FentetorMath.BuffToInt(data, 0, true);
            }
            set
            {
                byte[] data = new byte[4];
                FentetorMath.UintToBuff(data, 0, value, true);
                cStruct.Set(0, data);
            }
        }

        public String pctDeviceName
        {
            get
            {
                // Before the setter has run, the name buffer holds only the terminator.
                byte[] data=new byte[m_ptcDeviceName.GetSize()];
                m_ptcDeviceName.Get(0, m_ptcDeviceName.GetSize(), ref data);
                // UnicodeEncoding defaults to little-endian UTF-16, so "AB" is stored as 41 00 42
                // 00 00 00, and TrimEnd drops the trailing terminator when it is read back.
                return encoding.GetString(data, 0, data.Length).TrimEnd('\0');
            }
            set
            {
                byte[] nameBytes = encoding.GetBytes(value + "\0");
                // Each assignment makes a new name buffer of wide chars with a terminator, and
                // links it at offset 4.
                m_ptcDeviceName = new StructBuilder(nameBytes.Length);
                m_ptcDeviceName.Set(0, nameBytes);
                cStruct.SetStruct(4, m_ptcDeviceName);
            }
        }

        public byte[] Data
        {
            get
            {
                byte[] data = new byte[100];
                // Always returns exactly 100 bytes, bytes 8 to 107, however many bytes were last
                // set.
                cStruct.Get(8, 100, ref data);
                return data;
            }
            set
            {
                cStruct.Set(8, value);
            }
        }

        public byte[] GetBytes()
        {
            byte[] data=new byte[cStruct.GetSize()];
            cStruct.Get(0, ref data);
            return data;
        }

        /// <summary>
        /// Writing from offset 0 overwrites the OID and the name link along with the data.
        /// </summary>
        public void SetBytes(byte[] data)
        {
            cStruct.Set(0, data);
        }
    }
}
