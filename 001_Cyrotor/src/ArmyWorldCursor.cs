namespace Cyrotor.Unity.View
{
	/// <summary>
	/// The world cursor of a selected army: it is activated with the army's world entity.
	/// </summary>
	public class ArmyWorldCursor : WorldCursor
	{
		public Army Army { get; protected set; }

		protected override void OnCursorActivate(bool activate, params object[] parameters)
		{
			base.OnCursorActivate(activate, parameters);
			this.Army = null;
			if (activate && parameters != null)
			{
				foreach (object parameter in parameters)
				{
					WorldArmy worldArmy = parameter as WorldArmy;
					if (worldArmy != null)
					{
						this.Army = worldArmy.Army;
					}
				}
			}
		}
	}
}
