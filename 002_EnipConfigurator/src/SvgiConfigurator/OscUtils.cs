/*
 * Provides a TextBox that edits an IPv4 address, and a read-only wrapper around a List. The text
 * box filters keystrokes to digits, dots, editing and navigation keys. On each text change, it
 * parses the text and keeps the last address that parsed. On leaving, it rewrites the text from
 * that address, so partial or invalid input is replaced. Pasting accepts only clipboard text that
 * parses as a whole address. ReadOnlyList exposes lookup and enumeration over a caller's list
 * without offering mutators, and changes the caller makes to that list show through it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Drawing2D;

namespace SolvoZa
{
    public class IPAddressTextBox : TextBox
    {
        private IPAddress ipAddress;

        public IPAddress IPAddress
        {
            get
            {
                return ipAddress;
            }

            set
            {
                ipAddress = value;
                Text = (ipAddress != null) ? ipAddress.ToString() : string.Empty;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool correct = false;

            int countDot = 0;
            foreach (char c in this.Text)
            {
                if (c == '.')
                    countDot++;
            }

            // Any Ctrl or Alt combination is let through so shortcuts keep working; Shift alone
            // does not count here.
            correct |= (e.Modifiers & ~Keys.Shift) != 0;
            // A dot is accepted only while the text has fewer than three dots, so at most four
            // octets can be typed.
            correct |= ((e.KeyCode == Keys.OemPeriod) || (e.KeyCode == Keys.Decimal)) && (countDot < 3);
            correct |= (e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9);
            correct |= (e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9);
            correct |= (e.KeyCode == Keys.Back) || (e.KeyCode == Keys.Delete);
            correct |= (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right);
            correct |= (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End);

            // Any key not matched above is both handled and suppressed, so no character reaches
            // the text.
            e.Handled = !correct;
            e.SuppressKeyPress = e.Handled;
        }

        protected override void OnLeave(EventArgs e)
        {
            // Replaces whatever was typed with the last successfully parsed address, or with empty
            // text if there is none.
            Text = (ipAddress != null) ? ipAddress.ToString() : string.Empty;
            base.OnLeave(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if(!string.IsNullOrEmpty(Text))
            {
                IPAddress newAddress;
                string address = Text;
                // Lets partial input such as "192.168." parse, as "192.168.0", while the user is
                // still typing.
                if (address[address.Length - 1] == '.')
                    address = address + '0';
                
                // If the text does not parse, ipAddress keeps its previous value rather than
                // becoming null; only empty text clears it.
                if (IPAddress.TryParse(address, out newAddress))
                {
                    ipAddress = newAddress;
                }
            }
            else
            {
                ipAddress = null;
            }
            
            base.OnTextChanged(e);
        }

        protected override void WndProc(ref Message m)
        {
            // Every message except this one number gets default handling. For this one, the
            // default insert is skipped and the clipboard is read instead.
            if (m.Msg != 0x302)
            {
                base.WndProc(ref m);
                return;
            }

            if (Clipboard.ContainsText())
            {
                string s = Clipboard.GetText(TextDataFormat.Text);
                IPAddress address = null;
                // A parsable paste replaces the entire text through the IPAddress setter. Anything
                // else leaves the box unchanged.
                if (IPAddress.TryParse(s, out address))
                    IPAddress = address;
            }
        }
    }
    public class ReadOnlyList<T> : IEnumerable<T>
    {
        private List<T> items;

        public int Capacity
        {
            get
            {
                return items.Capacity;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public T this[int index]
        {
            get
            {
                return items[index];
            }
        }

        /// <summary>
        /// Keeps a reference to the given list rather than a copy. A null list throws
        /// ArgumentNullException.
        /// </summary>
        public ReadOnlyList(List<T> list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            items = list;
        }
        
        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
