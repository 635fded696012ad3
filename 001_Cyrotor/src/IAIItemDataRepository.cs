/*
 * Service that enumerates AI item data and finds an entry by item name.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IAIItemDataRepository : IService, IEnumerable, IEnumerable<AIItemData>
{
	bool TryGet(StaticString itemName, out AIItemData itemData);
}
