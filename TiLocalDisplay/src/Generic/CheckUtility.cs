using System;
using System.Globalization;

namespace calravia.TiLocalDisplay.Generic
{
    /*****************************************************************************
     * Class for checking purposes
     * 
     *****************************************************************************/
    class CheckUtility
    {
        /************************************************************************
         * check if the string has a lenght between min and max chars
         * returns true if it is correct otherwise false
         ************************************************************************/
        public static bool IsStrLenghtOK(int min, int max, string strToCheck)
        {
            try
            {
                // Both bounds are inclusive, and a null string reaches the catch and gives false.
                if (strToCheck.Length < min || strToCheck.Length > max)
                    return false;
                return true;
            }
            catch 
            {                
                return false;
            }
        }
        /************************************************************************
         * check if the number is inside a numeric range
         * returns true if it is inside otherwise false
         ************************************************************************/
        public static bool IsInRange(int min, int max, string strToCheck)
        {
            try
            {
                // Text that is null, empty, not a number or beyond the int range fails to parse
                // and gives false. Both bounds are inclusive: min 1, max 10 accepts "1" and "10".
                if (int.Parse(strToCheck) < min || int.Parse(strToCheck) > max)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /************************************************************************
         * check if the number is inside a numeric range
         * returns true if it is inside otherwise false
         ************************************************************************/
        public static bool IsInRange(int min, int max, int valToCheck)
        {
            try
            {
                // Inclusive on both ends; if min is greater than max, every value fails.
                if (valToCheck < min || valToCheck > max)
                 return false;
                return true;
                
            }
            catch
            {
                return false;
            }
        }
        /************************************************************************
         * reads a stored time, written as the grids show it ("HH.mm") or "HH:mm"
         * throws FormatException on any other text
         ************************************************************************/
        public static DateTime ParseTime(string time)
        {
            return DateTime.ParseExact(time, new string[] { "HH.mm", "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }
    }
}
