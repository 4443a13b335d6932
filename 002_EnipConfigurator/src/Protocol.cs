/*
 * Describes serial protocols by name, type and supported baud rates. Two shared instances, FT3 and
 * Modbus, are listed in Protocols. An implicit conversion maps a ProtocolType to one of those
 * instances. GetBaudRates merges both rate lists into one array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ied
{
	public class Protocol
	{
		private static ReadOnlyCollection<int> FT3BaudRates
			= new ReadOnlyCollection<int>(new int[] { 38400, 19200, 9600 });

		private static ReadOnlyCollection<int> ModbusBaudRates
			= new ReadOnlyCollection<int>(new int[] { 57600, 38400, 19200, 9600 });
		
		/// <summary>
		/// Static initializers run in textual order, so the baud rate collections must be declared
		/// above these fields or null lists would be passed in.
		/// </summary>
		private static Protocol ft3 = new Protocol(ProtocolType.FT3, FT3BaudRates);
		private static Protocol modbus = new Protocol(ProtocolType.Modbus, ModbusBaudRates);
		private static ReadOnlyCollection<Protocol> protocols
            = new ReadOnlyCollection<Protocol>(new Protocol[] { ft3, modbus });

		public static Protocol FT3
		{
			get { return ft3; }
		}

		public static Protocol Modbus
		{
			get { return modbus; }
		}

        public static ReadOnlyCollection<Protocol> Protocols
        {
            get { return protocols; }
        }

        public Protocol(ProtocolType type, IList<int> baudRates)
		{
			this.Name = type.ToString();
			this.Type = type;
			this.BaudRates = baudRates;
		    // Every protocol built here is marked serial, whatever its type.
		    this.ConnectionType = ConnectionType.Serial;
		}

		/// <summary>
		/// The chained constructor first sets Name to the type's text, and this body then
		/// overwrites it.
		/// </summary>
		public Protocol(string name, ProtocolType type, IList<int> baudRates)
			: this(type, baudRates)
		{
			this.Name = name;
		}

		public string Name { get; private set; }
		public IList<int> BaudRates { get; private set; }
		public ProtocolType Type { get; private set; }
		public ConnectionType ConnectionType { get; private set; }

		/// <summary>
		/// FT3's rates are copied, then Modbus rates not already present are appended, giving
		/// 38400, 19200, 9600 and 57600 before sorting with the comparer built with false.
		/// </summary>
		public static int[] GetBaudRates()
		{
			List<int> baudRates = new List<int>(FT3.BaudRates);

			foreach (int baudRate in Modbus.BaudRates)
				if (!baudRates.Contains(baudRate))
					baudRates.Add(baudRate);

			baudRates.Sort(new SolvoZa.Int32Comparer(false));

			return baudRates.ToArray();
		}

		public override string ToString()
		{
			return Name;
		}

        /// <summary>
        /// Only the shared instances in Protocols are searched, returning the first with that type;
        /// a type with no entry converts to null.
        /// </summary>
        public static implicit operator Protocol(ProtocolType type)
        {
            for (int i = 0; i < Protocols.Count; ++i)
                if (Protocols[i].Type == type)
                    return Protocols[i];

            return null;
        }
	}
}
