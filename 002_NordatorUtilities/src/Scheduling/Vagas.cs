/*
 * Value type holding the free places of a schedule item. It is copied on assignment, but
 * SysGrupoIDs is a reference, so copies share one list.
 */
using System.Collections.Generic;

namespace Nordator.Utilities.Scheduling
{
public struct Vagas
{
    #region Variables Auto
    public int NumVagas;
    public int NumVagasUrgentes;
    public int? TipoEpisodioID;
    public int? EspecialidadeID;
    /// <summary>
    /// Null in a default Vagas until a list is assigned.
    /// </summary>
    public List<int> SysGrupoIDs;
    #endregion
}
}
