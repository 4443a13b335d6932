/*
 * Strips text down to a number: digits, the culture's decimal separator and a leading minus. For
 * float, double and decimal, '.' and ',' become that separator, so "1,5" is "1.5" under a '.'
 * culture; other types drop them, giving "15".
 */
using System.Globalization;
using System;

namespace SolvoZa
{
	public class TextParser
	{
		public static string RemoveNonDigits(string s, Type type)
		{
			string decimalSeperator;
		
			if(type == typeof(float) || type == typeof(double) || type == typeof(decimal))
			{
				decimalSeperator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			}
			else
			{
				decimalSeperator = string.Empty;
			}

			s = s.Replace(".", decimalSeperator).Replace(",", decimalSeperator);
			return RemoveNonDigits(s);
		}

		/// <summary>
		/// After one removal the recursive call handles the rest, so the loop stops. For example,
		/// "-1a2" becomes "-12". Only the separator's first character is compared.
		/// </summary>
		public static string RemoveNonDigits(string s)
		{
			bool removed = true;
			for (int i = 0; i < s.Length && removed != false; ++i)
			{
				if ((!Char.IsDigit(s[i])) && (s[i] != NumberDecimalSeparator))
				{
					if (!((i == 0) && (s[i] == '-')))
					{
						s = s.Remove(i,1);
						removed = false;
						s = RemoveNonDigits(s);
					}
				}
			}
			return s;
		}

		private static char NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
	}
}
