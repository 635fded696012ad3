using UnityEngine;

/// <summary>
/// A line of the army's action list: the action's button, enabled when the action can run.
/// </summary>
public class ArmyActionLine : MonoBehaviour
{
	public AgeTransform AgeTransform;

	public AgeControlButton ActionButton;

	private ArmyActionModalPanel panel;

	public ArmyAction ArmyAction { get; private set; }

	public void Bind(ArmyActionModalPanel panel, ArmyAction armyAction, bool canExecute)
	{
		this.panel = panel;
		this.ArmyAction = armyAction;
		this.ActionButton.AgeTransform.Enable = canExecute;
	}

	private void OnArmyActionLineCB(GameObject obj)
	{
		this.panel.Run(this.ArmyAction);
	}
}
