/*
 * Utility methods shared by the server: machine identity lookups (domain or host name, MAC
 * address, processor ID), wildcard file-name matching, expansion of <<variable>> and
 * <pattern,offset> placeholders in names, date and Unix-time conversions, MD5 hashing of strings
 * and files, and small string helpers. getFinalDataValue is the main text path. It substitutes job
 * variables first and then hands the result to ReplaceDates, which logs through the instance's
 * ErrorLogger when a date token cannot be converted. None of the methods keeps state between
 * calls, so they can be called in any order.
 */
using SFTPServer.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SFTPServer
{
    /// <summary>
    /// Instances are created wherever they are needed, and each one builds its own
    /// EnvironmentParameters and ErrorLogger through the field initializers at the bottom of the
    /// class.
    /// </summary>
    class GlobalFunctions
    {
        static object lockLogFile = new object();
        static object lockThis = new object();
        static bool DBLocked = false;
        
        public string GetDomain()
        {
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            // DomainName is an empty string on a machine that belongs to no DNS domain, and in
            // that case the host name is returned instead.
            if (domainName == "")
            {
                domainName = IPGlobalProperties.GetIPGlobalProperties().HostName;
            }

            return domainName;
        }

        public string GetMacAddress()
        {
            string ID = "";
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only Ethernet interfaces that are up count, since Wi-Fi and loopback report
                // other interface types. When several qualify, ID is overwritten on each match, so
                // the last one in enumeration order wins. The result stays empty when none
                // qualifies.
                if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet && n.OperationalStatus == OperationalStatus.Up)
                {
                    // PhysicalAddress.ToString gives the address as hex digits with no separators,
                    // twelve of them for a six-byte address.
                    ID = (n.GetPhysicalAddress()).ToString();
                }
            }
            return ID;
        }

        public string GetProcessorID()
        {
            string ID = "";

            string SQLStmt = "SELECT ProcessorId FROM Win32_Processor";
            // The WMI query runs through System.Management. On a machine with several processors
            // the loop keeps the ID of the last object returned.
            using (System.Management.ManagementObjectSearcher Searcher = new System.Management.ManagementObjectSearcher(SQLStmt))
            using (System.Management.ManagementObjectCollection Results = Searcher.Get())
            {
                foreach (System.Management.ManagementObject MO in Results)
                {
                    // Each ManagementObject is disposed as soon as its ID is read, while the outer
                    // using blocks dispose the searcher and the result collection.
                    using (MO)
                    {
                        ID = (string)MO["ProcessorId"];
                    }
                }
            }
            return ID;
        }

        public void LockDB()
        {
        }

        public void UnlockDB()
        {
        }

        public bool fileNameMatches(string FileName, string FileMask)
        {
            // Turns a wildcard mask into an anchored regex. Regex.Escape turns * into \* and ?
            // into \?, and these are swapped back to .* and . afterwards. So "*.csv" becomes
            // ^.*\.csv$, which matches "Report.CSV" case-insensitively but not "a.csv.bak". Every
            // other character, dots included, matches only itself.
            FileMask = "^" + Regex.Escape(FileMask).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            Regex maskRegex = new Regex(FileMask, RegexOptions.IgnoreCase);
            if (maskRegex.IsMatch(FileName))
            {
                return true;
            }
            return false;
        }

        internal string getFinalDataValue(string value, Dictionary<string, string> JobVariables)
        {
            try
            {
                // Each pass takes the first << and the first >> in the string, looks up the name
                // between them in JobVariables and replaces every copy of that token. With Dir
                // mapped to "in", "<<Dir>>/<<Dir>>_x" becomes "in/in_x" in one pass. A name
                // missing from the dictionary throws KeyNotFoundException, and the empty catch
                // swallows it, leaving that token and any later ones in place.
                while (value.Contains("<<") && value.Contains(">>"))
                {
                    int start = value.IndexOf("<<") + 2;
                    int end = value.IndexOf(">>");
                    string fieldName = value.Substring(start, end - start);
                    string dbValue = JobVariables[fieldName];
                    value = value.Replace("<<" + fieldName + ">>", dbValue);
                }
            }
            catch
            {
            }
            // Date tokens are expanded after the variables, so a variable's value may itself carry
            // a <pattern,offset> token. This step also runs when the variable loop stopped on an
            // exception.
            value = ReplaceDates(value);
            return value;
        }

        /**********************************************************************************
         * Date processing for file names
         *********************************************************************************/
        internal string ReplaceDates(string DateString)
        {
            // Replacements go into returnString while DateString is only scanned and never
            // changes, so positions found in the scan stay valid after earlier tokens have been
            // replaced.
            string returnString = DateString;
            try
            {
                DateTime currDateTime = DateTime.Now;
                // lastProcPos moves to each token's '>' so that the next search starts after it.
                // The loop ends when no '<' or no '>' remains from that position on.
                int lastProcPos = 0;

                while (DateString.IndexOf("<",lastProcPos) >- 1 && DateString.IndexOf(">",lastProcPos) > -1)
                {
                    int dateStartPos = DateString.IndexOf("<",lastProcPos) + 1;
                    int dateEndPos = DateString.IndexOf(">",dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    // currentDate is the text between a '<' and the next '>'. For example,
                    // "out_<yyyyMMdd,-1>.csv" gives "yyyyMMdd,-1".
                    string currentDate = DateString.Substring(dateStartPos, dateLen);
                    lastProcPos = dateEndPos;

                    int offSet = 0;
                    // A token without a comma, such as <hh>, is left as it is, because only the
                    // comma branch below performs a replacement.
                    string mask = currentDate;
                    
                    // process offsets
                    if (currentDate.IndexOf(",") >= 0)
                    {
                        dateStartPos = currentDate.IndexOf(",") + 1;
                        dateEndPos = currentDate.Length;
                        dateLen = dateEndPos - dateStartPos;
                        // Everything after the comma, with spaces removed, must parse as a whole
                        // number of days: "-1" gives yesterday and " 2" gives two days ahead. A
                        // non-number throws FormatException, which ends the whole scan in the
                        // catch below.
                        offSet = Convert.ToInt32(currentDate.Substring(dateStartPos, dateLen).Replace(" ",""));
                        // When currentDate has no '<' of its own, IndexOf returns -1, so the mask
                        // starts at index 0. For "yyyyMMdd,-1" the mask is "yyyyMMdd".
                        dateStartPos = currentDate.IndexOf("<") + 1;
                        dateEndPos = currentDate.IndexOf(",");
                        dateLen = dateEndPos - dateStartPos;
                        mask = currentDate.Substring(dateStartPos, dateLen);

                        DateTime processDateTime = currDateTime.AddDays(offSet);
                        // The mask is a .NET custom date format applied in the current culture, so
                        // "yyyyMMdd" gives the eight-digit date of the shifted day. Replace swaps
                        // every identical token in returnString at once.
                        string replaceWith = processDateTime.ToString(mask);
                        returnString = returnString.Replace("<" + currentDate + ">", replaceWith);
                    }
                }
            }
            catch
            {
                // Any exception is logged here, such as a bad offset or a '>' that lies before the
                // next '<' and produces a negative Substring length. Tokens replaced before the
                // failure are kept in the returned string.
                el.WriteError("Could not convert date string " + DateString);
            }
            return returnString;
        }

        internal string ReplaceDatesOld(string DateString)
        {
            bool DateAlter = false;
            string returnString = DateString;
            DateTime currDateTime = DateTime.Now;
            // Loops until none of the eight upper-case offset forms remains, and each pass handles
            // the first occurrence of each form. The forms cannot collide because the comma
            // follows the letters directly, so "<MM," never matches "<MMM,".
            while (returnString.IndexOf("<YYYY,") >= 0 || returnString.IndexOf("<YY,") >= 0
                || returnString.IndexOf("<MM,") >= 0 || returnString.IndexOf("<DD,") >= 0
                || returnString.IndexOf("<MMM,") >= 0 || returnString.IndexOf("<MMMM,") >= 0
                || returnString.IndexOf("<DDD,") >= 0 || returnString.IndexOf("<DDDD,") >= 0)
            {
                if (returnString.IndexOf("<YYYY,") >= 0)
                {
                    // Adding 6 skips "<YYYY,", so the offset is the text up to the next '>'.
                    // "<YYYY,-1>" yields "-1" and is replaced by yesterday's year. A non-numeric
                    // offset or a missing '>' throws, and nothing in this method catches it.
                    int dateStartPos = returnString.IndexOf("<YYYY,") + 6;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    // Every offset shifts from the same currDateTime, read once at the start, so
                    // all tokens in one string refer to the same moment.
                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("yyyy");
                    returnString = returnString.Replace("<YYYY," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                if (returnString.IndexOf("<YY,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<YY,") + 4;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("yy");
                    returnString = returnString.Replace("<YY," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                if (returnString.IndexOf("<MM,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<MM,") + 4;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("MM");
                    returnString = returnString.Replace("<MM," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                if (returnString.IndexOf("<MMM,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<MMM,") + 5;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("MMM");
                    returnString = returnString.Replace("<MMM," + offSet + ">", replaceWith);
                    DateAlter = true;
                }

                if (returnString.IndexOf("<MMMM,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<MMMM,") + 6;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("MMMM");
                    returnString = returnString.Replace("<MMMM," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                

                if (returnString.IndexOf("<DD,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<DD,") + 4;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("dd");
                    returnString = returnString.Replace("<DD," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                if (returnString.IndexOf("<DDD,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<DDD,") + 5;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("ddd");
                    returnString = returnString.Replace("<DDD," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
                if (returnString.IndexOf("<DDDD,") >= 0)
                {
                    int dateStartPos = returnString.IndexOf("<DDDD,") + 6;
                    int dateEndPos = returnString.IndexOf(">", dateStartPos);
                    int dateLen = dateEndPos - dateStartPos;
                    string offSet = returnString.Substring(dateStartPos, dateLen);

                    int intOffSet = Convert.ToInt32(offSet);

                    DateTime processDateTime = currDateTime.AddDays(intOffSet);
                    string replaceWith = processDateTime.ToString("dddd");
                    returnString = returnString.Replace("<DDDD," + offSet + ">", replaceWith);
                    DateAlter = true;
                }
            }
            
            // replace all hh, mm, ss with blank if any other placeholder is replaced because it's most likely being used to filter for files
            if (DateAlter)
            {
                returnString = returnString.Replace("<hh>", "");
                returnString = returnString.Replace("<mm>", "");
                returnString = returnString.Replace("<ss>", "");
                returnString = returnString.Replace("<mmm>", "");
            }
            


            // Tokens without an offset use the unshifted current time, and every copy of each
            // token is replaced.
            string replaceDate = currDateTime.ToString("yyyy");
            returnString = returnString.Replace("<YYYY>", replaceDate);

            replaceDate = currDateTime.ToString("yy");
            returnString = returnString.Replace("<YY>", replaceDate);

            replaceDate = currDateTime.ToString("MM");
            returnString = returnString.Replace("<MM>", replaceDate);

            replaceDate = currDateTime.ToString("MMM");
            returnString = returnString.Replace("<MMM>", replaceDate);

            replaceDate = currDateTime.ToString("MMMM");
            returnString = returnString.Replace("<MMMM>", replaceDate);

            replaceDate = currDateTime.ToString("dd");
            returnString = returnString.Replace("<DD>", replaceDate);

            replaceDate = currDateTime.ToString("ddd");
            returnString = returnString.Replace("<DDD>", replaceDate);

            replaceDate = currDateTime.ToString("dddd");
            returnString = returnString.Replace("<DDDD>", replaceDate);
            
            // <hh> is filled with the 24-hour hour, "00" to "23".
            replaceDate = currDateTime.ToString("HH");
            returnString = returnString.Replace("<hh>", replaceDate);

            replaceDate = currDateTime.ToString("mm");
            returnString = returnString.Replace("<mm>", replaceDate);

            replaceDate = currDateTime.ToString("ss");
            returnString = returnString.Replace("<ss>", replaceDate);

            // "FFF" writes up to three fraction-of-second digits and omits trailing zeros, so 120
            // ms gives "12" and exactly 0 ms gives an empty string.
            replaceDate = currDateTime.ToString("FFF");
            returnString = returnString.Replace("<mmm>", replaceDate);
            return returnString;
        }

        public string DateTimeToText(DateTime dt)
        {
            // Builds the same text as the format "yyyyMMddHHmmss" by zero-padding each part below
            // 10. Month 3, day 5 and 7:08:09 give "0305070809" after the year, and the hour is
            // 24-hour because dt.Hour runs 0 to 23.
            string dtYear, dtMonth, dtDay, dtHour, dtMinute, dtSecond, dtString;

            dtYear = dt.Year.ToString();

            dtMonth = dt.Month.ToString();
            if (dt.Month < 10)
            {
                dtMonth = "0" + dtMonth;
            }
            dtDay = dt.Day.ToString();
            if (dt.Day < 10)
            {
                dtDay = "0" + dtDay;
            }
            dtHour = dt.Hour.ToString();
            if (dt.Hour < 10)
            {
                dtHour = "0" + dtHour;
            }
            dtMinute = dt.Minute.ToString();
            if (dt.Minute < 10)
            {
                dtMinute = "0" + dtMinute;
            }
            dtSecond = dt.Second.ToString();
            if (dt.Second < 10)
            {
                dtSecond = "0" + dtSecond;
            }
            dtString = dtYear + dtMonth + dtDay + dtHour + dtMinute + dtSecond;
            return dtString;
        }

        public string TradeDate_YYYYMMDD()
        {
            // Converts to UTC before taking the date, so near local midnight the result can be a
            // day ahead of or behind the local date, depending on the machine's offset.
            DateTime now = DateTime.Now.ToUniversalTime();

            string yStr = now.Year.ToString();
            string mStr = now.Month.ToString();
            if (now.Month < 10)
            {
                mStr = "0" + mStr;
            }
            string dStr = now.Day.ToString();
            if (now.Day < 10)
            {
                dStr = "0" + dStr;
            }
            string ymd = yStr + mStr + dStr;
            return ymd;
        }

        public string TradeDate_YYYYMMDD(int Offset)
        {
            DateTime now = DateTime.Now.ToUniversalTime();
            // The day offset is applied after the UTC conversion, so -1 gives the previous UTC
            // date in the same eight-digit form.
            now = now.AddDays(Offset);

            string yStr = now.Year.ToString();
            string mStr = now.Month.ToString();
            if (now.Month < 10)
            {
                mStr = "0" + mStr;
            }
            string dStr = now.Day.ToString();
            if (now.Day < 10)
            {
                dStr = "0" + dStr;
            }
            string ymd = yStr + mStr + dStr;
            return ymd;
        }

        public string PadDate(string date)
        {
            string paddedDate = date;
            // date must parse as an integer, or Convert.ToInt32 throws FormatException. "7"
            // becomes "07", while "12" and "07" come back unchanged.
            int dayNumber = Convert.ToInt32(date);
            if (dayNumber < 10)
            {
                paddedDate = "0" + paddedDate;
            }
            return paddedDate;
        }

        public string UppercaseWords(string value)
        {
            char[] array = value.ToCharArray();
            // Handle the first letter in the string.
            if (array.Length >= 1)
            {
                if (char.IsLower(array[0]))
                {
                    array[0] = char.ToUpper(array[0]);
                }
            }
            // Scan through the letters, checking for spaces.
            // ... Uppercase the lowercase letters following spaces.
            for (int i = 1; i < array.Length; i++)
            {
                // Only a plain space starts a new word, so letters after tabs, hyphens or line
                // breaks are left alone. Upper-case letters are never lowered, so "hELLO world"
                // becomes "HELLO World".
                if (array[i - 1] == ' ')
                {
                    if (char.IsLower(array[i]))
                    {
                        array[i] = char.ToUpper(array[i]);
                    }
                }
            }
            return new string(array);
        }

        public string ReverseString(string input)
        {
            // Reverses the UTF-16 code units, so "abc" becomes "cba".
            char[] arr = input.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and returns the 16-byte MD5 digest as 32 lower-case hex
        /// characters, two per byte.
        /// </summary>
        internal string GetMD5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            foreach (byte b in data)
            {
                sBuilder.Append(b.ToString("x2").ToLower());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Streams the file through MD5 instead of reading it whole, and returns the same
        /// 32-character lower-case hex form as GetMD5Hash. File.OpenRead throws if the file is
        /// missing or cannot be opened. The using blocks dispose the hasher and the stream on every
        /// exit.
        /// </summary>
        internal string GetFileHash(string filename)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    byte[] data = md5.ComputeHash(stream);

                    // Create a new Stringbuilder to collect the bytes
                    // and create a string.
                    StringBuilder sBuilder = new StringBuilder();

                    // Loop through each byte of the hashed data 
                    // and format each one as a hexadecimal string.
                    foreach (byte b in data)
                    {
                        sBuilder.Append(b.ToString("x2").ToLower());
                    }

                    // Return the hexadecimal string.
                    return sBuilder.ToString();
                }
            }
        }

        public string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            char ch;
            for (int i = 0; i < size; i++)
            {
                // NextDouble is in [0, 1), so 26 times it plus 65 floors to a value from 65 to 90,
                // the codes of 'A' to 'Z'. The result is size upper-case letters, or an empty
                // string when size is zero or negative.
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Adds the local-to-UTC offset to dateTime and subtracts the UTC epoch. The result is in
        /// seconds and overflows Int32 after January 2038.
        /// </summary>
        internal int DateTimeToUnix(DateTime dateTime)
        {
            DateTime utcDateTime = DateTime.UtcNow;
            DateTime localDateTime = DateTime.Now;
            // ts is the present gap between the UTC and local clocks. It is -2 hours on a machine
            // at UTC+2, so a local 10:00 becomes 08:00 before the epoch is subtracted.
            TimeSpan ts = utcDateTime - localDateTime;
            dateTime = dateTime.Add(ts);
            // DateTime subtraction compares tick values only, so the Unspecified kind of the epoch
            // value does not affect the result.
            return Convert.ToInt32((dateTime - new DateTime(1970, 1, 1)).TotalSeconds);
        }

        internal int UnixTime()
        {
            DateTime utcDateTime = DateTime.UtcNow;
            DateTime localDateTime = DateTime.Now;
            TimeSpan ts = utcDateTime - localDateTime;
            DateTime now = DateTime.Now;
            now = now.Add(ts);
            // This is the same shift as DateTimeToUnix, applied to the current local time.
            // Convert.ToInt32 rounds the fractional seconds to the nearest whole second.
            return Convert.ToInt32((now - new DateTime(1970, 1, 1)).TotalSeconds);
        }

        internal DateTime UnixToDateTime(int unixTimeStamp)
        {
            DateTime UnixBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); //Unix time is seconds past epoch
            // Works as the inverse of DateTimeToUnix: 86400 becomes one day after the epoch in
            // UTC, and ToLocalTime then shifts it by the machine's offset for that instant.
            DateTime UTCTime = UnixBaseTime.AddSeconds(unixTimeStamp);

            DateTime dt = UTCTime.ToLocalTime();
            return dt;
        }

        internal string replaceIllegalCharacters(string fileName, string replaceWith)
        {
            // Each of the eight characters / \ : ? " < > | is replaced by replaceWith. The check
            // only skips the replacements when none is present, so the result is the same either
            // way, and an empty replaceWith simply removes them.
            if (fileName.IndexOf("/") > -1 || fileName.IndexOf("\\") > -1
                || fileName.IndexOf(":") > -1
                || fileName.IndexOf("?") > -1 || fileName.IndexOf("\"") > -1
                || fileName.IndexOf("<") > -1 || fileName.IndexOf(">") > -1
                || fileName.IndexOf("|") > -1)
            {
                fileName = fileName.Replace("/", replaceWith);
                fileName = fileName.Replace("\\", replaceWith);
                fileName = fileName.Replace(":", replaceWith);
                fileName = fileName.Replace("?", replaceWith);
                fileName = fileName.Replace("\"", replaceWith);
                fileName = fileName.Replace("<", replaceWith);
                fileName = fileName.Replace(">", replaceWith);
                fileName = fileName.Replace("|", replaceWith);
            }
            return fileName;
        }

        internal string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            // Zero is handled first because Math.Log(0) is negative infinity. It comes back as
            // "0B" with no space.
            if (byteCount == 0)
                return "0" + suf[0];
            // Math.Abs throws OverflowException for long.MinValue, and the sign is restored at the
            // end.
            long bytes = Math.Abs(byteCount);
            // place is the power of 1024 at or below bytes. 1536 has a base-1024 log of about
            // 1.58, floored to 1, so num is 1.5 and the text is "1.5 KB". -2048 gives "-2 KB".
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            // double.ToString uses the current culture, so the decimal separator may be a comma.
            return (Math.Sign(byteCount) * num).ToString() + " " + suf[place];
        }


        EnvironmentParameters ep = new EnvironmentParameters();
        /// <summary>
        /// This logger is used by ReplaceDates to record date tokens it could not convert.
        /// </summary>
        ErrorLogger el = new ErrorLogger();
    }
}
