namespace ArtikelEtikett.Models
{
    /// <summary>
    /// LogController's model. The controller creates it and holds it; nothing is read from it.
    /// </summary>
    public class LogModel
    {
    }
}
