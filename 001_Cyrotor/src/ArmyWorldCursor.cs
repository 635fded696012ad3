namespace Cyrotor.Unity.View
{
	/// <summary>
	/// The world cursor of a selected army: it is activated with the army's world entity, and
	/// shows the list of its actions to the army's player.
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
			// The player's selected army shows its list of actions.
			IGuiService guiService = Cyrotor.Unity.Framework.Services.GetService<IGuiService>();
			IPlayerControllerRepositoryService playerControllerRepositoryService = (this.Army == null) ? null : base.GameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
			if (playerControllerRepositoryService != null && playerControllerRepositoryService.ActivePlayerController.Empire == this.Army.Empire)
			{
				guiService.Show(typeof(ArmyActionModalPanel), this.Army);
			}
			else if (guiService != null)
			{
				guiService.Hide(typeof(ArmyActionModalPanel));
			}
		}
	}
}
