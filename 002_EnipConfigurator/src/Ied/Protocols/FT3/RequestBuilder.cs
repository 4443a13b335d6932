/*
 * Builds a fixed 18-byte FT3 request. The layout is two header bytes, the address at byte 4, the
 * command at byte 6, up to nine parameter bytes from byte 7, and a checksum from FT3.Crc in bytes
 * 16–17. GetBytes returns the same array every time.
 */
using System;

namespace Ied.Protocols.FT3
{
	public class RequestBuilder : IRequestBuilder
	{
		private byte[] packet;

		public RequestBuilder(byte address, Command command)
            :this(address, command.Code, null)
		{}

        public RequestBuilder(byte address, byte command)
            : this(address, command, null)
        { }

		public RequestBuilder(byte address, Command command, params byte[] parameters)
            :this(address, command.Code, parameters)
            {}

		public RequestBuilder(byte address, byte command, byte[] parameters)
		{
			packet = new byte[18];
			packet[0] = 0x05;
			packet[1] = 100;
			packet[4] = address;
			packet[6] = command;
			if (parameters != null)
				Array.Copy(parameters, 0, packet, 7, Math.Min(9, parameters.Length));
			byte[] crcBytes = BitConverter.GetBytes(FT3.Crc(packet, 2, 14));
			crcBytes.CopyTo(packet, 16);
		}

		public byte[] GetBytes()
		{
			// Returns the internal array itself. Changing it alters later results and leaves the
			// stored checksum stale.
			return packet;
		}
	}
}
