using System.Collections.Generic;

namespace ArtikelEtikett.Models
{
    /// <summary>
    /// Mall för orderetiketter: vilka artiklar som får en egen etikett (Filter och FilterMode)
    /// och om följande rader ska tas med på etiketten (Next-kolumnerna, OrderController).
    /// </summary>
    public class OrderTemplateModel
    {
        public enum OrderTemplateFilterMode
        {
            /// <summary>
            /// Bara artiklar i filtret får etikett
            /// </summary>
            Inclusive,
            /// <summary>
            /// Artiklar i filtret får ingen etikett
            /// </summary>
            Exclusive
        }

        public List<FilterItem> Filter { get; set; } = new List<FilterItem>();

        public OrderTemplateFilterMode FilterMode { get; set; } = OrderTemplateFilterMode.Exclusive;

        public bool IncludesPendingRows { get; set; } = false;

        /// <summary>
        /// Artiklar som aldrig tas med som följande rad
        /// </summary>
        public List<FilterItem> ExcludedPendingArticles { get; set; } = new List<FilterItem>();

        /// <summary>
        /// The template used the first time: an empty filter, so every article row gets a label,
        /// and no following rows.
        /// </summary>
        public static OrderTemplateModel CreateDefaultModel()
        {
            return new OrderTemplateModel();
        }
    }
}
