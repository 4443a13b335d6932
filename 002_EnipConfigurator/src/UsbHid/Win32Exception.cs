using System;

namespace UsbHid
{
	/// <summary>Выбрасывается в случае возникновения ошибки взаимодействия с операционной системой.</summary>
	public class Win32Exception : System.Exception
	{
		//
		// Конструкторы объектов класса
		//

		internal Win32Exception(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Internal, so only this assembly can raise it; innerException keeps the cause.
		/// </summary>
		internal Win32Exception(String message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
