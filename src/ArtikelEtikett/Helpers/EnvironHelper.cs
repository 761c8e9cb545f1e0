/*
 * Declares EnvironHelper, whose only method, CreatePath, has an empty body.
 */
using System.Security.AccessControl;

namespace ArtikelEtikett.Helpers
{
    public class EnvironHelper
    {

        public void CreatePath()
        {
            

        }

        
    }
}
