/*
 * Makes sending a byte array and reading one report public methods over EnipHidBase, created
 * either with no arguments or with a given path.
 */
using System;

namespace UsbHid
{
    public class EnipUsb : EnipHidBase
    {
        #region Construction

        public EnipUsb()
            : base()
        { }

        public EnipUsb(String path)
            : base(path)
        { }

        #endregion

        #region Public members

        public void Send(Byte[] bytes)
        {
            base.Send(bytes);
        }

        public Byte[] Read()
        {
            return ReadReport();
        }

        #endregion
    }
}
