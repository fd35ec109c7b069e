// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call.
namespace Fenlalio.CommonLibrary.Entities
{
    using System.Collections.Generic;

    /// <summary>
    /// The entities that a repository query returns.
    /// </summary>
    public class EntityList<T> : List<T>
    {
    }
}
