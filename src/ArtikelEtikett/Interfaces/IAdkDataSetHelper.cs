/*
 * Lets a data-set helper be opened and closed on request.
 */
namespace ArtikelEtikett.Interfaces
{
    internal interface IAdkDataSetHelper
    {
        void MakeOpen();
        void Close();
    }
}
