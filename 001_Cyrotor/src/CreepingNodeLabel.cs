/*
 * Places a label on screen for one creeping node, with a destroy button and, only under narrow
 * conditions, a buyout button. A layer panel binds the label to a node, which also subscribes it
 * to season changes so the buttons refresh when the season turns. Unbind, which OnDestroy also
 * calls, drops the node and the subscription. RefreshContent sets button visibility, enabled
 * state, tooltip and layout from the node's empire and the current season. Buyout posts its order
 * at once, while destruction first asks for confirmation through a message panel.
 */
using Cyrotor;
using Cyrotor.Graphics.Map;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Session;
using Cyrotor.Unity.Simulation;
using System;
using UnityEngine;
using AK.Wwise.Event;
using Cyrotor.Unity.Game.Orders;
using Cyrotor.Unity.Audio.Emitter;
using Cyrotor.Unity.Audio;
using Cyrotor.Unity.View;
using Cyrotor.Unity.Gui.Tooltips;
using Cyrotor.Unity.Localization;

public class CreepingNodeLabel : MonoBehaviour
{
   public Vector2 PositionOffset = Vector2.zero;

  public AgeTransform AgeTransform;
  public AgeTransform BuyoutButton;
  public AgeTransform DestroyButton;

  /// <summary>
  /// Gap in pixels kept between the two buttons when buyout is shown, used by the layout at the end
  /// of RefreshContent.
  /// </summary>
  private float buttonsOffset = 5f;

  private IGameService gameService;

  private ISeasonService seasonService;

  private ICursorService cursorService;

  public float Height
  {
     get
     {
        return this.AgeTransform.Height;
     }
  }

  public float Width
  {
     get
     {
        return this.AgeTransform.Width;
     }
  }

   public float LeftOffset
   {
      get
      {
         return this.Width * 0.5f;
      }
   }

  public CreepingNode Node { get; private set; }

  /// <summary>
  /// The season handler is added on every call, so a label being rebound should be unbound first to
  /// keep a single subscription, as the layer panel does.
  /// </summary>
  public void Bind(CreepingNode node, IGuiService guiService)
  {
     this.Node = node;

     this.gameService = Services.GetService<IGameService>();
     Diagnostics.Assert(this.gameService != null);
     this.seasonService = this.gameService.Game.Services.GetService<ISeasonService>();
     Diagnostics.Assert(this.seasonService != null);
     this.seasonService.SeasonChange += this.SeasonService_SeasonChange;
     this.cursorService = Services.GetService<ICursorService>();
     Diagnostics.Assert(this.cursorService != null);
  }

  public void Unbind()
  {
     this.Node = null;

     this.gameService = null;
     this.cursorService = null;

     // Only Bind sets the season service, so this guard lets Unbind run on a label that was never
     // bound, such as from OnDestroy.
     if (this.seasonService != null)
     {
        this.seasonService.SeasonChange -= this.SeasonService_SeasonChange;
        this.seasonService = null;
     }
  }

  public void RefreshContent()
  {
     if (this.Node == null)
     {
        this.BuyoutButton.Visible = false;
        this.DestroyButton.Visible = false;
        return;
     }

     this.DestroyButton.Visible = true;
     // The cost is negated before the treasury check, which takes it by reference along with the
     // node's buyout resource name. The check only sets the enabled state and the alpha.
     float lorePointsRequested = -this.Node.GetBuyoutCost();
     DepartmentOfTheTreasury agency = this.Node.Empire.GetAgency<DepartmentOfTheTreasury>();
     bool enable = agency.IsTransferOfResourcePossible(this.Node.Empire, this.Node.NodeDefinition.BuyoutCost.ResourceName, ref lorePointsRequested);

     // Buyout is offered only when all three hold: the owning empire has the
     // FactionTraitMimicsHeatWave tag, the current season type is ReadOnlyHeatWave, and the node
     // is still under construction.
     this.BuyoutButton.Visible = this.Node.Empire.SimulationObject.Tags.Contains("FactionTraitMimicsHeatWave") && this.seasonService.GetCurrentSeason().SeasonDefinition.SeasonType == Season.ReadOnlyHeatWave && this.Node.IsUnderConstruction;

     this.BuyoutButton.Enable = enable;
     this.BuyoutButton.Alpha = (!enable) ? 0.8f : 1f;
     string content = (!this.BuyoutButton.Visible) ? string.Empty : string.Format(AgeLocalizer.Instance.LocalizeString("%BuyoutCreepingNodeTooltip"), this.Node.GetBuyoutCost());
     this.BuyoutButton.AgeTooltip.Content = content;

     // The destroy button moves left only when buyout is shown. For a 40-pixel-wide destroy
     // button, X becomes -(20 + 5) = -25, and otherwise it stays at 0.
     float BuyoutButtonX = (!this.BuyoutButton.Visible) ? 0f : -(this.DestroyButton.Width * 0.5f + this.buttonsOffset);
     this.DestroyButton.X = BuyoutButtonX;
  }

  /// <summary>
  /// Removes the season handler so the service stops calling into a destroyed label.
  /// </summary>
  private void OnDestroy()
  {
     this.Unbind();
  }

  private void OnMouseEnterCB()
  {
     IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
     Diagnostics.Assert(mouseCursorService != null);
     // The runtime type name is the key, so enter and leave add and remove the same entry.
     mouseCursorService.AddKey(base.GetType().ToString());
  }

  private void OnMouseLeaveCB()
  {
     IMouseCursorService mouseCursorService = Services.GetService<IMouseCursorService>();
     Diagnostics.Assert(mouseCursorService != null);
     mouseCursorService.RemoveKey(base.GetType().ToString());
  }

  private void SeasonService_SeasonChange(object sender, SeasonChangeEventArgs e)
  {
     this.RefreshContent();
  }

  private void OnDestroyNodeCB(GameObject obj)
  {
     // The answer arrives in OnPostOrderDestroyCreepingNode.
     MessagePanel.Instance.Show("%ConfirmOrderDestroyCreepingNode", "%Confirmation", MessagePanelButtons.YesNo, new MessagePanel.EventHandler(this.OnPostOrderDestroyCreepingNode), MessagePanelType.INFORMATIVE, new MessagePanelButton[0]);
  }

  private void OnPostOrderDestroyCreepingNode(object sender, MessagePanelResultEventArgs e)
  {
     // Any answer other than Yes does nothing. On Yes, the cursor returns to the world cursor even
     // when no active player controller exists to take the order.
     if (e.Result == MessagePanelResult.Yes)
     {
        IPlayerControllerRepositoryService service = this.gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
        if (service != null && service.ActivePlayerController != null)
        {
           OrderDestroyCreepingNode order = new OrderDestroyCreepingNode(this.Node.Empire.Index, this.Node.GUID);
           service.ActivePlayerController.PostOrder(order);
        }
        this.cursorService.ChangeCursorBack(typeof(WorldCursor), new object[0]);
     }
  }

  private void OnBuyoutNodeCB(GameObject obj)
  {
     // Unlike destruction, this has no confirmation step. It reads the bound node, so the label
     // must be bound.
     IPlayerControllerRepositoryService service = this.gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();
     if (service != null && service.ActivePlayerController != null)
     {
        OrderBuyoutCreepingNode order = new OrderBuyoutCreepingNode(this.Node.Empire.Index, this.Node.GUID);
        service.ActivePlayerController.PostOrder(order);
     }
  }
}
