/*
 * Provides the digit check used by the exam board's text boxes. IsValid ignores the box it extends
 * and accepts a string that either equals one of the current culture's number, currency or percent
 * symbols or consists only of digits.
 */
namespace renledor
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public static class ExtensionClass
    {
        public static bool IsValid(this TextBox obj, string text)
        {
            return AreAllValidNumericChars(text);
        }

        /// <summary>
        /// Returns true when str equals one symbol exactly; otherwise every character must be a
        /// digit. "123" gives true, "12a" false, and "" true because the loop never runs.
        /// </summary>
        private static bool AreAllValidNumericChars(string str)
        {
            bool ret = true;
            if (((((((((((((((str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator)) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol)) ||
                    (str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign)) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol)) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)) ||
                 (str == System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator)) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentDecimalSeparator)) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentGroupSeparator)) ||
              (str == System.Globalization.NumberFormatInfo.CurrentInfo.PercentSymbol)) || ((str == System.Globalization.NumberFormatInfo.CurrentInfo.PerMilleSymbol) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol))) || (str == System.Globalization.NumberFormatInfo.CurrentInfo.PositiveSign)))))
            {
                return ret;
            }

            int n = str.Length;
            for (int i = 0; i < n; i++)
            {
                char c = str[i];
                // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9, and &= keeps a
                // single failure false to the end.
                ret &= char.IsDigit(c);
            }

            return ret;
        }
    }
}
