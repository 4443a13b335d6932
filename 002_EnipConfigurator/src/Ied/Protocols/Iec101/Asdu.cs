/*
 * Converts between a byte sequence and a frame made of a fixed 9-byte header followed by an
 * optional payload. The parsing constructor reads header fields at fixed offsets and copies any
 * bytes past the header into Data. The other constructors build a frame from values, and GetBytes
 * writes it back using the same offsets.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ied.Protocols.Iec101
{
	public class Asdu
	{
		/// <summary>
		/// The header size, which is also the offset where the payload starts.
		/// </summary>
		public const byte ControlLength = 9;

		private byte typeId = 0xA0;
		private byte varStructClassifier = 1;
		private COT _cot;
		private byte _stationAddress = 1;
		private byte[] _data;
		private SubFunction  _subFunction;

		public Asdu(byte[] data, int index, int length)
		{
			typeId = data[index];
			varStructClassifier = data[index + 1];
			_cot = (COT)data[index + 2];
			_stationAddress = data[index + 4];
			// This reads offsets 6 and 7 in the machine's byte order, matching GetBytes.
			_subFunction = (SubFunction)BitConverter.ToUInt16(data, index + 6);
			// Lengths of 9 or less leave Data null; a length of 12 copies 3 bytes from index + 9.
			if (length > ControlLength)
			{
				_data = new byte[length - ControlLength];
				for (int i = 0; i < _data.Length; i++)
				{
					_data[i] = data[i + index + ControlLength];
				}
			}
		}

		public Asdu(byte stationAddress, COT cot, SubFunction subFunction)
		{
			_stationAddress = stationAddress;
			_cot = cot;
			_subFunction = subFunction;
		}

		public Asdu(byte stationAddress, COT cot, SubFunction subFunction, byte[] data) : this(stationAddress, cot, subFunction)
		{
			_data = data;
		}

		public COT COT => _cot;

		public SubFunction SubFunction => _subFunction;

		public byte StationAddress => _stationAddress;

		public byte[] Data => _data;

		/// <summary>
		/// A 5-byte payload gives 14; no payload gives 9.
		/// </summary>
		public byte Length => (byte)((_data != null) ? (_data.Length + ControlLength) : ControlLength);

		public byte[] GetBytes()
		{
			var bytes = new byte[Length];
			bytes[0] = typeId;
			bytes[1] = varStructClassifier;
			bytes[2] = (byte)_cot;
			// Offsets 3, 5 and 8 stay zero.
			bytes[4] = _stationAddress;
			BitConverter.GetBytes((UInt16)_subFunction).CopyTo(bytes, 6);
			if (_data != null)
			{
				_data.CopyTo(bytes, ControlLength);
			}
			return bytes;
		}
	}
}
