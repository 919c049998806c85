namespace renledor.Helper
{
    /// <summary>
    /// Writes a number in Chinese numerals for the exam panel's title.
    /// </summary>
    public class NumFormat
    {
        private const string Digits = "零一二三四五六七八九";

        /// <summary>
        /// "1" gives 一, "10" 十, "15" 十五, "23" 二十三; numbers up to 99, as the exam's question
        /// numbers are.
        /// </summary>
        public string NumToChn(string num)
        {
            int n = int.Parse(num);
            if (n < 10)
                return Digits[n].ToString();
            return (n / 10 > 1 ? Digits[n / 10].ToString() : "") + "十" + (n % 10 > 0 ? Digits[n % 10].ToString() : "");
        }
    }
}
