/*
 * Pairs a one-byte command code with a text description; ToString prints the code in lowercase
 * hexadecimal with no padding, so code 10 prints as "a".
 */
using System;

namespace IED.Protocols.FT3
{
    public class Command
    {
        byte _code;
        string _description;

        public Command(byte code, string description)
        {
            this._code = code;
            this._description = description;
        }

        public string Description
        {
            get { return _description; }
        }

        public byte Code
        {
            get { return _code; }
        }

        public override string ToString()
        {
            return System.Convert.ToString(_code, 16);
        }
    }
}
