/*
 * Builds and parses packets in a 4096-byte buffer with a 10-byte header: payload length at offset
 * 0, an encrypt flag at 2 and a 2-byte ID at 3. Write appends after the header and updates the
 * stored length. Read walks the payload with its own offset, in the same order the values were
 * written. Encryption and Decryption add and subtract alternating key bytes from offset 3 on, so
 * both ends need the same key pair.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace Network{
    public class PacketMsg
    {
        public ushort m_nRdOff;
        public ushort m_nWrOff;
        public ushort m_nSize;
        public byte[] m_buf = new byte[4096];

        public PacketMsg()
        {
            m_nRdOff = 0;
            m_nWrOff = 0;
            m_nSize = 10; // nSize + ID + IsEncrypt = 10
        }

        public PacketMsg(byte[] buf)
        {
            // Copies exactly 4096 bytes, so buf must hold at least that many. The offsets keep
            // their default of zero, ready for reading from the start.
            Buffer.BlockCopy(buf, 0, m_buf, 0, 4096);
        }

        public void Clear()
        {
            m_nRdOff = 0;
            m_nWrOff = 0;
            m_nSize = 10;
        }

        public ushort GetSize()
        {
            // Adds the header to the stored payload length; a 6-byte payload gives 16.
            ushort nSize = BitConverter.ToUInt16(m_buf, 0);
            nSize += 10;

            return nSize;
        }

        public void SetID(ushort uID)
        {
            byte[] temp = BitConverter.GetBytes(uID);
            Buffer.BlockCopy(temp, 0, m_buf, 3, 2);
        }

        public ushort GetID()
        {
            return BitConverter.ToUInt16(m_buf, 3);
        }

        public byte IsEncryptMsg()
        {
            // Reads two bytes as a char and keeps the low byte, which on a little-endian platform
            // is the flag at offset 2.
            return (byte)BitConverter.ToChar(m_buf, 2);
        }

        public void SetIsEncrypt(byte bEncrypt)
        {
            byte[] temp = BitConverter.GetBytes((short)bEncrypt);
            Buffer.BlockCopy(temp, 0, m_buf, 2, 1);
        }

        public void Write(byte[] buf, ushort nSize)
        {
            // Payload goes after the header, and the running write offset is then stored at offset
            // 0 as the payload length. Writing past the 4096-byte buffer makes BlockCopy throw.
            Buffer.BlockCopy(buf, 0, m_buf, m_nWrOff + 10, nSize);
            m_nWrOff += nSize;
            byte[] temp = BitConverter.GetBytes(m_nWrOff);
            Buffer.BlockCopy(temp, 0, m_buf, 0, 2);
        }
        /////////////////////////////////////////
        public void Write(byte arg)
        {
            byte[] tempID = BitConverter.GetBytes((Int16)arg);
            // Keeps only the first byte of the two-byte encoding, matching Read(ref byte), which
            // advances by one.
            Write(tempID, 1);
        }

        public void Write(double arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 8);
        }

        public void Write(Int16 arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 2);
        }

        public void Write(int arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 4);
        }

        public void Write(Int64 arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 8);
        }

        public void Write(float arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 4);
        }

        public void Write(UInt16 arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 2);
        }

        public void Write(UInt32 arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 4);
        }

        public void Write(UInt64 arg)
        {
            byte[] tempID = BitConverter.GetBytes(arg);
            Write(tempID, 8);
        }

        public void Write(string arg)
        {
            UnicodeEncoding enc = new UnicodeEncoding();
            byte[] uni = enc.GetBytes(arg);
            // The string is encoded as UTF-16 with two zero bytes appended, preceded by a ushort
            // length that includes them. For "ab" the length is 4 + 2 = 6, so the field takes 8
            // bytes in all.
            ushort len = (ushort)(uni.Length + 2);
            byte[] tempID = new byte[len];
            int i = 0;
            foreach (byte b in uni)
            {
                tempID[i++] = b;
            }
            tempID[len - 2] = 0;
            tempID[len - 1] = 0;

            Write(len);

            Write(tempID, len);
        }

        public void Read(ref byte arg)
        {
            arg = (byte)BitConverter.ToChar(m_buf, m_nRdOff + 10);
            m_nRdOff += 1;
        }

        public void Read(ref double arg)
        {
            arg = BitConverter.ToDouble(m_buf, m_nRdOff + 10);
            m_nRdOff += 8;
        }

        public void Read(ref Int16 arg)
        {
            arg = BitConverter.ToInt16(m_buf, m_nRdOff + 10);
            m_nRdOff += 2;
        }

        public void Read(ref int arg)
        {
            arg = BitConverter.ToInt32(m_buf, m_nRdOff + 10);
            m_nRdOff += 4;
        }

        public void Read(ref Int64 arg)
        {
            arg = BitConverter.ToInt64(m_buf, m_nRdOff + 10);
            m_nRdOff += 8;
        }

        public void Read(ref float arg)
        {
            arg = BitConverter.ToSingle(m_buf, m_nRdOff + 10);
            m_nRdOff += 4;
        }

        public void Read(ref UInt16 arg)
        {
            arg = BitConverter.ToUInt16(m_buf, m_nRdOff + 10);
            m_nRdOff += 2;
        }

        public void Read(ref UInt32 arg)
        {
            arg = BitConverter.ToUInt32(m_buf, m_nRdOff + 10);
            m_nRdOff += 4;
        }

        public void Read(ref UInt64 arg)
        {
            arg = BitConverter.ToUInt64(m_buf, m_nRdOff + 10);
            m_nRdOff += 8;
        }

        public void Read(ref string arg)
        {
            ushort len = 0;
            Read(ref len);
            byte[] tempID = new byte[len];
            Buffer.BlockCopy(m_buf, m_nRdOff + 10, tempID, 0, len);
            m_nRdOff += len;
            UnicodeEncoding enc = new UnicodeEncoding();
            string s = enc.GetString(tempID);
            // Reads the length prefix, then that many bytes, decodes them and strips the
            // terminating zero chars.
            arg = s.Replace("\0", string.Empty);
        }
        /////////////////////////////////////        

        // Make the DES Crypto service provider         
        private TripleDES CreateDES(string key)
        {
            var md5 = new MD5CryptoServiceProvider();
            var des = new TripleDESCryptoServiceProvider();
            des.Key = md5.ComputeHash(Encoding.Unicode.GetBytes(key));
            des.IV = new byte[des.BlockSize / 8];
            return des;
        }

        public void Encryption(byte bFirstKey, byte bSecondKey)
        {
            // Covers offsets 3 through GetSize() - 1, which is the ID and payload but not the
            // length or flag. Odd offsets (3, 5, ...) get the first key and even ones the second.
            // Byte addition wraps modulo 256, so Decryption's subtraction restores the original
            // bytes.
            ushort nSize = (ushort)(GetSize() - 3);

            for (int i = 0; i < nSize; i++)
            {
                byte bKey = 0;
                if ((i + 3) % 2 == 1)
                {
                    bKey = bFirstKey;
                }
                else
                {
                    bKey = bSecondKey;
                }

                m_buf[3 + i] += bKey;
            }
        }

        public void Decryption(byte bFirstKey, byte bSecondKey)
        {
            // This works because the length at offset 0 is left unencrypted, so GetSize still
            // gives the right span.
            ushort nSize = (ushort)(GetSize() - 3);

            for (int i = 0; i < nSize; i++)
            {
                byte bKey = 0;
                if ((i + 3) % 2 == 1)
                {
                    bKey = bFirstKey;
                }
                else
                {
                    bKey = bSecondKey;
                }

                m_buf[3 + i] -= bKey;
            }
        }
    }
}
