/*
 * Builds identifier strings from the clock, a shared counter and padding that is random or comes
 * from a database, all written in base 36. GetUniqueNumber formats the current time as
 * ddMMyyyyHHmmssfff and takes a random value plus the counter, then turns both from base 10 into
 * base 36 through Convertion. It prefixes padding so the result reaches the requested length and
 * cuts anything longer. The padding comes from createramdomnumber, or from a database sequence via
 * createsequencenumber when a karomidb is passed. If no sequence is obtained, random padding is
 * used instead. The static counter is shared by every instance and thread in the process.
 */
using System;
///<summary>This class overrides the normal guid or id functionality that generates numbers and provides two new functions to generate number
///This functions uses system default functionality of timestamp plus millisecond for generating unique key
///Can be used for generating unique keys i.e numbers/strings but this is a limitation since it is generated from time
///Can be used for any primary key
///</summary>
 namespace Fendetec.Util{
    public class uniquenumber
    {
        /// <summary>
        /// Shared by all instances; incremented with Interlocked in GetUniqueNumber, while the
        /// reset to 0 there is a plain assignment.
        /// </summary>
        private static int incrementor;
        public uniquenumber()
        {
        }
        //Default will just generate 21 character code with DateTime++random number
        public string GetUniqueNumber()
        {
            return GetUniqueNumber(21, null);
        }
        //Total length of character can be passed along with DateTime++random number
        public string GetUniqueNumber(int int_totalchar)
        {
            return GetUniqueNumber(int_totalchar, null);
        }
        /// <summary>
        /// Returns exactly int_totalchar characters for any non-negative length: short output is
        /// padded up to it and long output is cut to it. A non-null obj_db only changes where the
        /// padding comes from.
        /// </summary>
        public string GetUniqueNumber(int int_totalchar, karomidb obj_db)
        {
            //Get the date and time
            DateTime obj_date = DateTime.Now;
            //Random number formatter
            Random obj_random = new Random((int)obj_date.Ticks + obj_date.Millisecond);
            //Get the formatted data in ddmmyyyyHHmmssfff format
            string dt = obj_date.ToString("ddMMyyyyHHmmssfff");
            //append incrementor
            string str_rando = (Math.Abs((10 * obj_random.Next())) + System.Threading.Interlocked.Increment(ref incrementor)).ToString() + 100000;
            obj_random = null;
            // Adding an int to a string concatenates, so str_rando is the digits of the random
            // value plus the counter, followed by the literal digits 100000; that whole decimal
            // string then goes through Convertion.
            string str = Convertion(10, 36, dt) + Convertion(10, 36, str_rando);
            if ((incrementor >= int.MaxValue))
            {
                //Reseting incrementor back to 0 to keep number within reach, Incrementor is used so that if multiple transactions happen
                //within same milisecond, different number is generated
                incrementor = 0;
            }
            int cc = System.Convert.ToInt32(str.Length);
            // int_difference is zero or negative when the converted parts already meet or exceed
            // the target. Random padding then adds nothing and the Substring below trims the
            // excess.
            int int_difference = (int_totalchar - cc);
            if (obj_db == null)
            {
                str = (createramdomnumber(int_difference) + str);
            }
            else
            {
                // A database sequence longer than int_difference is not cut here, so the Substring
                // below drops characters from the end of the time and random part instead.
                str = (createsequencenumber(int_difference, obj_db) + str);
            }
            if ((str.Length > int_totalchar))
            {
                // Keeps the leftmost characters, so the padding prefix survives and the tail is
                // lost; a negative int_totalchar makes Substring throw.
                str = str.Substring(0, int_totalchar);
            }
            return str;
        }
        /// <summary>
        /// Prefers the database sequence and falls back to random padding when the sequence comes
        /// back empty or null. A positive int_difference therefore always gets at least that many
        /// characters.
        /// </summary>
        private string createsequencenumber(int int_difference, karomidb obj_db)
        {
            string str_seq = "";
            str_seq = creatdbesequencenumber(int_difference, obj_db);
            if ((str_seq == "" || str_seq == null))
            {
                str_seq = createramdomnumber(int_difference);
            }
            return str_seq;
        }
        private string creatdbesequencenumber(int int_difference, karomidb obj_db)
        {
            string str_seq_no = "";
            string str_seq = "";
            // Uses serverconfig.data_conn, or session_conn when that is empty; with neither, no
            // query runs and "" is returned.
            string str_conn = obj_db.serverconfig.data_conn;
            if ((str_conn == "" || str_conn == null))
            {
                str_conn = obj_db.serverconfig.session_conn;
            }
            if ((str_conn != "" && str_conn != null))
            {
                // obj_db is only read for its connection settings; the query runs on a new
                // karomidb that is closed and disposed straight after.
                karomidb var_sqldb = new karomidb();
                var_sqldb.open(str_conn, "mssql");
                var_sqldb.GetSingleValue("exec portal_getsequenceno", 0, out str_seq);
                var_sqldb.close();
                var_sqldb.Dispose();
                if ((str_seq != "" && str_seq != null))
                {
                    // The decimal sequence is rewritten in base 36 and left-padded with '0' up to
                    // int_difference; e.g. 100 becomes "2S", padded to "0002S" for a difference of
                    // 5. A value holding any character other than 0-9 makes Convertion return "",
                    // leaving only zeros.
                    str_seq_no = Convertion(10, 36, str_seq);
                    int dd = (int_difference - str_seq_no.Length);
                    if ((dd > 0))
                    {
                        for (int ss = 0; (ss < dd); ss++)
                        {
                            str_seq_no = "0" + str_seq_no;
                        }
                    }
                }
            }
            return str_seq_no;
        }
        /// <summary>
        /// Builds exactly int_difference base-36 characters by prepending random chunks until that
        /// length is reached; it returns "" when int_difference is zero or negative.
        /// </summary>
        private string createramdomnumber(int int_difference)
        {
            string sam = "";
            int int_Count = int_difference;
            if ((int_Count > 0))
            {
                Random obj_random = new Random((int)DateTime.Now.Ticks - DateTime.Now.Millisecond);
                while ((int_Count > 0))
                {
                    string tmp = "";
                    if (((int_Count < 0) 
                                || int_Count > 2))
                    {
                        // With more than two characters still needed, a value in 3..104 gives one
                        // or two characters ("3" to "2W"), so at least one character stays
                        // outstanding.
                        tmp = getrandomnumber(3, 105, obj_random);
                    }
                    else
                    {
                        if ((int_Count < 0) 
                                    || (int_Count > 1))
                        {
                            // With exactly two left, 3..69 yields "3" to "1X", one or two
                            // characters, so the length is never overshot.
                            tmp = getrandomnumber(3, 70, obj_random);
                        }
                        else
                        {
                            // With one left, 3..34 always yields a single character ("3" to "Y"),
                            // which ends the loop at the exact length.
                            tmp = getrandomnumber(3, 35, obj_random);
                        }
                    }
                    sam = (tmp + sam);
                    // The remaining count is recomputed from the built length rather than
                    // decremented, because a chunk may add one or two characters.
                    int_Count = (int_difference - System.Convert.ToInt32(sam.Length));
                }
                obj_random = null;
            }
            return sam;
        }
        /// <summary>
        /// Random.Next excludes int_max, so the value lies in int_min..int_max-1 before it is
        /// written in base 36.
        /// </summary>
        public string getrandomnumber(int int_min, int int_max, Random random)
        {
            int int_number = 0;
            int_number = random.Next(int_min, int_max);
            return Convertion(10, 36, int_number.ToString());
        }
        /// <summary>
        /// Writes long_number in base 36, left-padded with zeros to int_length; e.g. 100 with
        /// length 4 gives "002S". Longer results are returned whole, and a negative number gives
        /// only zeros.
        /// </summary>
        public string convert(long long_number, int int_length)
        {
            string str_number = "";
            str_number = Convertion(10, 36, long_number.ToString());
            int int_difference = str_number.Length;
            if ((int_length - int_difference) > 0)
            {
                for (int i = 0; i < (int_length - int_difference); i++)
                {
                    str_number = "0" + str_number;
                }
            }
            return str_number;
        }
        /// <summary>
        /// Converts the digit string s from base from to base to using arrays of base-to digits, so
        /// the input length is not bounded by an integer type. Letters are case-insensitive digits
        /// 10-35. An empty s, a base outside 2..36, any other character or a digit not valid in
        /// from all yield "".
        /// </summary>
        private string Convertion(int from, int to, string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            s = s.ToUpper();
            if (((from < 2) 
                        || (from > 36) 
                        || (to < 2) 
                        || to > 36))
            {
                return "";
            }
            int n = s.Length;
            int[] r = new int[n];
            int p = 0;
            // Digits are stored least significant first: for "100", r becomes [0,0,1].
            for (int i = s.Length - 1; i >= 0; i--)
            {
                if (((s[i] >= '0') 
                            && (s[i] <= '9')))
                {
                    r[p++] = s[i] - '0';
                }
                else if (((s[i] >= 'A') 
                            && (s[i] <= 'Z')))
                {
                    r[p++] = 10 + s[i] - 'A';
                }
                else
                {
                    return "";
                }
            }
            foreach (int e in r)
            {
                if ((e >= from))
                {
                    return "";
                }
            }
            // from/to is integer division, so for 10 to 36 it is 0 and maxLength equals n, which
            // is enough because a base-36 number never has more digits than its base-10 form. The
            // 10 extra slots absorb carries written past maxLength.
            int maxLength = n * (from / to + 1);
            int[] y = new int[maxLength + 10];
            int[] z = new int[maxLength + 10];
            // y holds from^i as little-endian base-to digits, starting at 1; z accumulates the sum
            // of r[i] times from^i.
            y[0] = 1;
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < maxLength; j++)
                {
                    // Adds r[i] times the current power into z and pushes overflow upward as
                    // carries until each digit is below to. For "100", once i is 2, z holds 28 at
                    // index 0 and 2 at index 1, which reads as "2S".
                    z[j] += (y[j] * r[i]);
                    int w = z[j];
                    int v = 0;
                    int j1 = j;
                    do
                    {
                        v = w / to;
                        z[j1] = w - (v * to);
                        j1 += 1;
                        z[j1] += v;
                        w = z[j1];
                    }
                    while ((w >= to));
                }
                // Multiplies the power by from digit by digit; the following loop brings every
                // digit back below to.
                for (int j = 0; j < maxLength; j++)
                {
                    y[j] = (y[j] * from);
                }
                for (int j = 0; j < maxLength; j++)
                {
                    int w = y[j];
                    int v = 0;
                    int j1 = j;
                    do
                    {
                        v = w / to;
                        y[j1] = w - (v * to);
                        j1 += 1;
                        y[j1] += v;
                        w = y[j1];
                    }
                    while ((w >= to));
                }
            }
            string st = string.Empty;
            bool flag = false;
            // Reads z from the highest slot down, skipping leading zeros and mapping 0-9 to
            // '0'-'9' and 10-35 to 'A'-'Z'.
            for (int i = maxLength; (i >= 0); i--)
            {
                if ((z[i] != 0))
                {
                    flag = true;
                }
                if (flag)
                {
                    if ((z[i] < 10))
                    {
                        st += ((char)(z[i] + '0')).ToString();

                    }
                    else
                    {
                        st += ((char)(z[i] + 'A' - 10)).ToString();
                    }
                }
            }
            // An all-zero value leaves st empty, so input "0" or "000" comes back as "0".
            if (string.IsNullOrEmpty(st))
            {
                return "0";
            }
            return st;
        }
    }
}
