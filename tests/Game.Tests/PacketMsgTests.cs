/*
 * Builds a PacketMsg, encrypts it with a key pair, decrypts a second message made over the same
 * buffer and reads the fields back in write order; decrypting with the keys swapped must leave the
 * ID garbled.
 */
using Network;
using Xunit;

public class PacketMsgTests
{
	[Fact]
	public void EncryptedMessageReadsBackFieldByField()
	{
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_FJ_RECORDREG_REQ);
		msg.Write((byte)7);
		msg.Write(-12345);
		msg.Write(4000000000u);
		msg.Write("Kim_한글");
		msg.SetIsEncrypt(1);
		ushort nSize = msg.GetSize();
		// Copied before Encryption, which changes m_buf in place, so a byte can be compared
		// afterwards.
		byte[] plain = (byte[])msg.m_buf.Clone();

		msg.Encryption(0x35, 0xA7);
		Assert.NotEqual(plain[12], msg.m_buf[12]);

		PacketMsg read = new PacketMsg(msg.m_buf);
		read.Decryption(0x35, 0xA7);
		Assert.Equal(nSize, read.GetSize());
		Assert.Equal(CMID.CS_FJ_RECORDREG_REQ, read.GetID());
		Assert.Equal(1, read.IsEncryptMsg());
		byte b = 0;
		int n = 0;
		uint u = 0;
		string s = null;
		read.Read(ref b);
		read.Read(ref n);
		read.Read(ref u);
		// Reads must follow the write order and types: byte, int, uint, then string.
		read.Read(ref s);
		Assert.Equal(7, b);
		Assert.Equal(-12345, n);
		Assert.Equal(4000000000u, u);
		Assert.Equal("Kim_한글", s);
	}

	[Fact]
	public void DecryptionWithOtherKeysDoesNotRestoreTheMessage()
	{
		PacketMsg msg = new PacketMsg();
		msg.SetID(CMID.CS_FJ_NETCHECK_REQ);
		msg.Write(99);
		msg.Encryption(3, 4);
		msg.Decryption(4, 3);
		Assert.NotEqual(CMID.CS_FJ_NETCHECK_REQ, msg.GetID());
	}
}
