/*
 * Passes a single path string to event handlers.
 */
using System;

namespace UsbHid
{
	public class HidEventArgs : EventArgs
	{
		public string Path { get; private set; }
		public HidEventArgs(string path)
		{
			Path = path;
		}
	}
}
