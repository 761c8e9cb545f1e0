namespace ArtikelEtikett.Models
{
    /// <summary>
    /// GS1 SSCC (Serial Shipping Container Code), 18 digits: extension digit (0), GS1 company prefix,
    /// serial reference (zero-padded to fill 17 digits) and a mod-10 check digit.
    /// For example prefix 7350053 and serial 1 give 0 7350053 000000001 and check digit 8.
    /// The prefix is a number, so a company prefix with leading zeros cannot be told apart here.
    /// </summary>
    public class SSCCModel
    {
        private readonly long companyPrefix;
        private readonly long serial;

        public SSCCModel(long companyPrefix, long serial)
        {
            this.companyPrefix = companyPrefix;
            this.serial = serial;
        }

        /// <summary>
        /// The 18 digits without the application identifier (00).
        /// </summary>
        public string GetWithoutAIWithControl()
        {
            string prefix = companyPrefix.ToString();
            string code = "0" + prefix + serial.ToString().PadLeft(16 - prefix.Length, '0');
            return code + CheckDigit(code);
        }

        /// <summary>
        /// GS1 mod-10: from the right, digits are weighted 3, 1, 3, 1 ...; the check digit brings
        /// the sum up to a multiple of 10.
        /// </summary>
        private static int CheckDigit(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = digits[digits.Length - 1 - i] - '0';
                sum += (i % 2 == 0) ? digit * 3 : digit;
            }

            return (10 - sum % 10) % 10;
        }
    }
}
