/*
 * Declares a provider enumerating diplomatic relation score modifier data.
 */
using System.Collections.Generic;

public interface IRelationScoreProvider
{
	IEnumerable<DiplomaticRelationScore.ModifiersData> MofifiersDatas { get; }
}
