/*
 * Describes a serial protocol by its name, physical layer and allowed baud rates, and keeps two
 * shared instances, FT3 and Modbus, in Protocols. Setting Type always forces RS485 and resets the
 * baud list to that protocol's default array. Initialize then overwrites the list with the one
 * passed in. The implicit conversion from ProtocolType returns the shared instance, or null for a
 * type not in Protocols.
 */
using System;

namespace IED
{
    public class Protocol
    {
        /// <summary>
        /// These arrays must stay above FT3, Modbus and Protocols. Static fields initialize in
        /// textual order, so moving them lower would hand null arrays to the constructors and the
        /// Type setter.
        /// </summary>
        static int[] FT3BaudRates = new int[] { 38400, 19200, 9600 };
        static int[] ModbusBaudRates = new int[] { 57600, 38400, 19200, 9600 };

        public static Protocol FT3 = new Protocol(ProtocolType.FT3, FT3BaudRates);
        public static Protocol Modbus = new Protocol(ProtocolType.Modbus, ModbusBaudRates);

        public static Protocol[] Protocols = new Protocol[] { FT3, Modbus };

        public string Name = null;

        ProtocolType _type;
        ConnectionPhysicalLayer _physicalLayer;
        int[] _baudRates;

        public int[] BaudRates
        {
            get { return _baudRates; }
        }

        public ProtocolType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                _physicalLayer = ConnectionPhysicalLayer.RS485;
                _baudRates = value == ProtocolType.FT3 ? FT3BaudRates : ModbusBaudRates;
            }
        }

        public ConnectionPhysicalLayer PhysicalLayer
        {
            get { return _physicalLayer; }
        }

        /// <summary>
        /// Leaves Name and the baud rates null until the fields are set, so ToString returns null.
        /// </summary>
        public Protocol()
        {

        }

        public Protocol(ProtocolType type, string name, int[] baudRates)
        {
            Initialize(type, name, baudRates);
        }

        public Protocol(ProtocolType type, int[] baudRates)
        {
            Initialize(type, type.ToString(), baudRates);
        }

        private void Initialize(ProtocolType type, string name, int[] baudRates)
        {
            this.Name = name;
            // Type is set before _baudRates so that the caller's list replaces the default the
            // setter assigns.
            this.Type = type;
            this._baudRates = baudRates;
        }

        public override string ToString()
        {
            return Name;
        }

        public static implicit operator Protocol(ProtocolType type)
        {
            for (int i = 0; i < Protocol.Protocols.Length; i++)
                if (Protocol.Protocols[i].Type == type)
                    return Protocol.Protocols[i];
            return null;
        }
    }
}
