/*
 * Physical quantity codes as bit flags, where the low bits name the base quantity and higher bits
 * refine it.
 */
using System;

namespace Ied
{
	[Flags]
	public enum PhysicalMeaning : uint
	{
		None = 0,
		Frequency = 1,
		Current = 2,
		Voltage = 4,
		Power = 8,
		/// <summary>
		/// 16777224 is 0x01000008, which is Power (8) plus bit 24, so a mask test for Power also
		/// matches ActivePower. TotalPower 0x03000008 is ActivePower | ReactivePower.
		/// </summary>
		ActivePower = 16777224,
		ReactivePower = 33554440,
		TotalPower = 50331656,
		Energy = 16,
		ActiveEnergy = 16777232,
		ReactiveEnergy = 33554448,
		TotalEnergy = 50331664,
		Angle = 32,
		Temperature = 64,
		Cosine = 128,
		TimeStamp = 256,
		TimeStampWMilliseconds = 16777472,
		Discrete = 512
	}
}
