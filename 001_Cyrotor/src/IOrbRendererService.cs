/*
 * Declares orb rendering state as int modification dates, both overall and per patch row and
 * column.
 */
using Cyrotor.Unity.Framework;

public interface IOrbRendererService : IService
{
	int OverallModificationDate
	{
		get;
	}

	bool OrbAvailable
	{
		get;
	}

	int PerPatchModificationDate(int patchRowIndex, int patchColumnIndex);
}
