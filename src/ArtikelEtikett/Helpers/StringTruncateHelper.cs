namespace ArtikelEtikett.Helpers
{
    public static class StringTruncateHelper
    {
        /// <summary>
        /// Cuts text to at most maxLength characters (NotifyIcon.Text takes 63).
        /// </summary>
        public static string Truncate(string text, int maxLength)
        {
            if (text.Length <= maxLength)
            {
                return text;
            }

            return text.Substring(0, maxLength);
        }
    }
}
