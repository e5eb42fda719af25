using System;

namespace Fendetec.Util
{
	/// <summary>
	/// Holds one date and time split into parts; loaddatepart fills the fields from user input,
	/// then converttoformat writes them out in another pattern.
	/// </summary>
	public class formatdate
	{
		private int int_monthno;

		private int int_day;

		private int int_yearno;

		private int int_hour;

		private int int_minute;

		private int int_seconds;

		private string str_month = "";

		private string str_ampmvalue = "AM";

		public int monthno => int_monthno;

		public int day => int_day;

		public int yearno => int_yearno;

		public int hour => int_hour;

		public int minute => int_minute;

		public int seconds => int_seconds;

		public string month => str_month;

		/// <summary>
		/// Walks the format tokens and data values in step, so each value is read by the token at
		/// the same index; extra tokens with no matching value are skipped. Hour, minute and
		/// seconds are reset first, so a format without a time leaves them at zero.
		/// </summary>
		private void splitdate(string str_seperator, string[] arr_data, string[] arr_format, string str_ampm, string str_culture)
		{
			int num = 0;
			int_seconds = 0;
			int_hour = 0;
			int_minute = 0;
			int_seconds = 0;
			str_ampmvalue = str_ampm;
			if (arr_data != null && arr_format != null)
			{
				num = 0;
				while (num < arr_format.Length)
				{
					if (num > arr_data.Length - 1)
					{
						break;
					}
					string text = arr_format[num].ToString();
					string text3;
					string text5;
					string text10;
					switch (text)
					{
					case "%m":
						int_monthno = Convert.ToInt32(arr_data[num].ToString());
						break;
					case "%B":
						// %B and %b resolve the typed month name against the culture's full or
						// short names; an unknown name leaves the month at 0.
						global::Fendetec.Util.date.getmonthno(arr_data[num].ToString(), false, str_culture, out int_monthno);
						global::Fendetec.Util.date.getmonthname(int_monthno, false, str_culture, out str_month);
						break;
					case "%b":
						global::Fendetec.Util.date.getmonthno(arr_data[num].ToString(), true, str_culture, out int_monthno);
						global::Fendetec.Util.date.getmonthname(int_monthno, true, str_culture, out str_month);
						break;
					case "%d":
						global::Fendetec.Util.date.get_dayno(Convert.ToInt32(arr_data[num].ToString()), out text3);
						int.TryParse(text3, out int_day);
						break;
					case "%Y":
						int_yearno = Convert.ToInt32(arr_data[num].ToString());
						break;
					// A two-digit %y gets the century 20 prepended, so "24" becomes 2024; any
					// other length is taken as written.
					case "%y":
						if (arr_data[num].ToString().Length == 2)
						{
							int_yearno = Convert.ToInt32("20" + arr_data[num]);
						}
						else
						{
							int_yearno = Convert.ToInt32(arr_data[num].ToString());
						}
						break;
					case "%h":
					{
						text5 = "";
						if (arr_data[num].ToString().Length < 2)
						{
							text5 = "0" + arr_data[num].ToString();
						}
						else
						{
							text5 = arr_data[num].ToString();
						}
						int_hour = Convert.ToInt32(text5);
						break;
					}
					// With a PM marker, 12 is added to the typed hour, so 3 PM becomes 15 and 12 PM
					// stays 12; a typed 12 AM becomes 0 (a format without separators has no marker
					// and keeps its 24-hour value). The marker is compared in upper or lower case only.
					case "%H":
					{
						int num2 = 0;
						text5 = "";
						if (str_ampm == "PM" || str_ampm == "pm")
						{
							num2 = 12 + Convert.ToInt32(arr_data[num]) % 12;
						}
						else
						{
							num2 = Convert.ToInt32(arr_data[num].ToString());
							if (str_seperator != "" && (str_ampm == "AM" || str_ampm == "am") && num2 == 12)
							{
								num2 = 0;
							}
						}
						if (Convert.ToString(num2).Length < 2)
						{
							text5 = "0" + Convert.ToString(num2);
						}
						else
						{
							text5 = Convert.ToString(num2);
						}
						int_hour = Convert.ToInt32(text5);
						break;
					}
					case "%n":
					case "%N":
					case "%M":
					{
						string text8 = "";
						if (arr_data[num].ToString().Length < 2)
						{
							text8 = "0" + arr_data[num].ToString();
						}
						else
						{
							text8 = arr_data[num].ToString();
						}
						int_minute = Convert.ToInt32(text8);
						break;
					}
					case "%S":
						text10 = "";
						if (arr_data[num].ToString().Length < 2)
						{
							text10 = "0" + arr_data[num].ToString();
						}
						else
						{
							text10 = arr_data[num].ToString();
						}
						int_seconds = Convert.ToInt32(text10);
						break;
					}
					num++;
				}
			}
		}

		/// <summary>
		/// Cuts the first int_to + 1 characters off str_date and returns them, leaving the rest in
		/// str_date for the next token. int_from is passed through as the start index, and every
		/// caller passes 0.
		/// </summary>
		private void splitgetvalue(ref string str_date, out string str_value, int int_from, int int_to)
		{
			str_value = str_date.Substring(int_from, int_to + 1);
			if (str_date.Length > int_to + 1)
			{
				str_date = str_date.Substring(int_to + 1, str_date.Length - (int_to + 1));
			}
			else
			{
				str_date = "";
			}
		}

		/// <summary>
		/// Used when the format has no separator: each %m, %d, %y or time token takes two characters
		/// and %Y takes four, in format order. For "%m%d%Y" the input "03152024" gives "03", "15",
		/// "2024".
		/// </summary>
		private string[] splitdatenoseperator(string str_date, string[] arr_format)
		{
			string[] array = new string[arr_format.Length];
			string empty = string.Empty;
			string empty2 = string.Empty;
			string empty3 = string.Empty;
			string text = str_date;
			if (arr_format != null)
			{
				for (int i = 0; i < arr_format.Length; i++)
				{
					switch (arr_format[i].ToString())
					{
					case "%m":
						splitgetvalue(ref text, out empty2, 0, 1);
						array[i] = empty2;
						break;
					case "%d":
						splitgetvalue(ref text, out empty3, 0, 1);
						array[i] = empty3;
						break;
					case "%Y":
						splitgetvalue(ref text, out empty, 0, 3);
						array[i] = empty;
						break;
					case "%y":
						splitgetvalue(ref text, out empty, 0, 1);
						array[i] = empty;
						break;
					case "%h":
					case "%H":
					case "%n":
					case "%N":
					case "%M":
					case "%S":
						splitgetvalue(ref text, out empty3, 0, 1);
						array[i] = empty3;
						break;
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Both the input and the format are split into word runs, and each format run gets a
		/// leading %, so "m/d/Y" becomes %m, %d, %Y. A value at position i is read by the format
		/// token at position i.
		/// </summary>
		public void loaddatepart(string str_dateinput, string str_intpuformat, string str_culture)
		{
			string text = "";
			string text2 = "";
			string text3 = "";
			string text4 = "";
			text = str_dateinput;
			text2 = str_intpuformat;
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("\\w+");
			System.Text.RegularExpressions.MatchCollection matchCollection = regex.Matches(text);
			System.Text.RegularExpressions.MatchCollection matchCollection2 = regex.Matches(text2);
			string[] array = new string[matchCollection.Count];
			string[] array2 = new string[matchCollection2.Count];
			for (int i = 0; i < matchCollection.Count; i++)
			{
				array[i] = matchCollection[i].Value.ToString();
			}
			for (int j = 0; j < matchCollection2.Count; j++)
			{
				array2[j] = "%" + matchCollection2[j].Value.ToString();
			}
			bool flag = false;
			// The separator is looked for in the format, not in the input; '/' wins over '-', and
			// '-' over a space.
			if (str_intpuformat.Contains("/"))
			{
				text3 = "/";
				flag = true;
			}
			else if (str_intpuformat.Contains("-"))
			{
				text3 = "-";
				flag = true;
			}
			else if (str_intpuformat.Contains(" "))
			{
				text3 = " ";
				flag = true;
			}
			if (!flag)
			{
				array = splitdatenoseperator(text, array2);
				text4 = "AM";
			}
			else if (array != null)
			{
				// The last word of the input is taken as the AM/PM marker, which only %H reads.
				text4 = array[matchCollection.Count - 1];
			}
			for (int k = 0; k < array.Length; k++)
			{
				array[k] = array[k].Replace(",", "");
			}
			for (int l = 0; l < array2.Length; l++)
			{
				array2[l] = array2[l].Replace(",", "");
			}
			splitdate(text3, array, array2, text4, str_culture);
		}

		/// <summary>
		/// Writes the stored parts into the given pattern by plain string replacement, so token
		/// order in the pattern does not matter. Any exception is logged and then rethrown.
		/// </summary>
		public void converttoformat(string str_ipformat, string str_culture, out string str_return)
		{
			string text = str_ipformat;
			str_return = "";
			string str_monthname = "";
			string str_monthname2 = "";
			string str_monthname3 = "";
			try
			{
				global::Fendetec.Util.date.get_monthno(int_monthno, out int_monthno);
				text = text.Replace("%m", Convert.ToString(int_monthno));
				global::Fendetec.Util.date.getmonthname(int_monthno, false, str_culture, out str_monthname);
				text = text.Replace("%B", str_monthname);
				global::Fendetec.Util.date.getmonthname(int_monthno, true, str_culture, out str_monthname2);
				text = text.Replace("%b", str_monthname2);
				global::Fendetec.Util.date.get_dayno(int_day, out str_monthname3);
				text = text.Replace("%d", str_monthname3);
				text = text.Replace("%j", Convert.ToString(int_yearno));
				text = text.Replace("%Y", Convert.ToString(int_yearno));
				// %y takes the last two digits of the year.
				text = text.Replace("%y", getfullvalue(int_yearno % 100, 2));
				text = text.Replace("%h", getfullvalue(int_hour, 2));
				text = text.Replace("%H", getfullvalue(int_hour, 2));
				text = text.Replace("%N", getfullvalue(int_minute, 2));
				text = text.Replace("%n", getfullvalue(int_minute, 2));
				text = text.Replace("%S", getfullvalue(int_seconds, 2));
				text = text.Replace("%s", getfullvalue(int_seconds, 2));
				text = text.Replace("%P", str_ampmvalue);
				str_return = text;
			}
			catch (Exception ex)
			{
				global::Fendetec.Util.errorlogger.logerror(ex);
				throw;
			}
		}

		/// <summary>
		/// Pads with a single leading zero only, so 5 becomes "05" for a length of 2.
		/// </summary>
		private string getfullvalue(int int_value, int int_length)
		{
			string text = int_value.ToString();
			if (text.Length < int_length)
			{
				text = "0" + text;
			}
			return text;
		}
	}
}
