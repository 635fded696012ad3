using System.Linq;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.View;
using UnityEngine;

/// <summary>
/// The test cursor that spawns units: a left click spawns a unit from the unit prefab where the
/// first highlighted target stands.
/// </summary>
public class UnitSpawnCursor : WorldCursor
{
	public static readonly string UnitPrefabPath = "Prefabs/Units/Unit";

	protected override void OnCursorClick(MouseButton mouseButton, CursorTarget[] cursorTargets)
	{
		base.OnCursorClick(mouseButton, cursorTargets);
		CursorTarget cursorTarget = cursorTargets.FirstOrDefault();
		if (mouseButton == MouseButton.Left && cursorTarget != null)
		{
			GameObject prefab = Resources.Load(UnitSpawnCursor.UnitPrefabPath) as GameObject;
			Object.Instantiate(prefab, cursorTarget.transform.position, Quaternion.identity);
		}
	}
}
