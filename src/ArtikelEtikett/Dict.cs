using System.Collections.Generic;

namespace ArtikelEtikett
{
    /// <summary>
    /// En etikettpost: fältnamn och värde, i den ordning fälten läggs till.
    /// </summary>
    public class Dict : Dictionary<string, object>
    {
    }
}
