/*
 * Sends service frames to a device over a USB HID link and reports the results through events.
 * Each Send connects first when needed and then transmits on its own new thread. Unless the
 * frame's first byte is 254, it also reads one reply and raises DataReceived on that thread.
 * Errors during the exchange are swallowed, so a failed send or read produces no event.
 */
namespace Ied
{
    using System;
    using System.IO;
    using System.Threading;
    using global::UsbHid;

    public class EnipServiceUsb : IEnipServicePhysical
    {
        private EnipUsb _enipUsb;
        private byte[] _lastPacketSent;

        /// <summary>
        /// Reported as a fixed rate of 115200, whatever the USB link does.
        /// </summary>
        public int BitRate
        {
            get
            {
                return 115200;
            }
        }

        public bool IsConnected
        {
            get
            {
                return this._enipUsb.IsConnected;
            }
        }

        public event EventHandler<EnipServicePhysicalEventArgs> Connected;
        public event EventHandler<EnipServicePhysicalEventArgs> ConnectionFailed;
        public event EventHandler<EnipServicePhysicalEventArgs> DataReceived;

        /// <summary>
        /// Exceptions from the link's Connect are discarded. The result is judged only by
        /// IsConnected afterwards, so exactly one of Connected and ConnectionFailed is raised,
        /// provided a handler is attached.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (!this._enipUsb.IsConnected)
                {
                    this._enipUsb.Connect();
                }
            }
            catch
            {
            }

            if (this._enipUsb.IsConnected)
            {
                if (this.Connected != null)
                {
                    this.Connected(this, EnipServicePhysicalEventArgs.Empty);
                }
            }
            else if (this.ConnectionFailed != null)
            {
                this.ConnectionFailed(this, EnipServicePhysicalEventArgs.Empty);
            }
        }

        public void Disconnect()
        {
            this._enipUsb.Disconnect();
        }

        public void Send(byte[] data)
        {
            if (!this._enipUsb.IsConnected)
            {
                this.Connect();
            }

            // Kept so that Resend can repeat the frame unchanged.
            this._lastPacketSent = data;

            new Thread(
                () =>
                    {
                        byte[] readData = null;

                        try
                        {
                            this._enipUsb.Send(data);

                            // A first byte of 254 marks a frame that is sent without reading a
                            // reply. Other frames get a 5 ms pause before the read and another
                            // after it.
                            if (data[0] != 254)
                            {
                                Thread.Sleep(5);

                                readData = this._enipUsb.Read();

                                Thread.Sleep(5);
                            }
                        }
                        catch (HidException)
                        {
                        }
                        catch (Win32Exception)
                        {
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        catch (IOException)
                        {
                        }

                        // DataReceived fires only after a successful read, and always on the
                        // worker thread, so handlers must marshal to the UI thread themselves.
                        if (readData != null
                            && null != this.DataReceived)
                        {
                            this.DataReceived(this, new EnipServicePhysicalEventArgs(readData));
                        }
                    }).Start();
        }

        public void Resend()
        {
            this.Send(this._lastPacketSent);
        }

        /// <summary>
        /// The link is required and is not owned in any special way; Disconnect only forwards to
        /// it.
        /// </summary>
        public EnipServiceUsb(EnipUsb enipUsb)
        {
            if (enipUsb == null)
            {
                throw new ArgumentNullException("enipUsb");
            }

            this._enipUsb = enipUsb;
        }
    }
}
