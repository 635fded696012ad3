/*
 * Keeps one CreepingNodeLabel for each visible creeping node and places each label over its node
 * on screen. RefreshLayerLabel does nothing until a city is set and the panel is visible. It then
 * gathers the nodes the culling service reports as visible into a reused list, makes sure enough
 * label children exist, rebinds and positions them, and finally unbinds and hides any spare
 * labels. Setting a city clears every label so they are rebuilt on the next refresh.
 */
using Cyrotor.Graphics.Map;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Simulation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using UnityEngine;
using Cyrotor.Unity.Session;
using System.Collections;
using Cyrotor.Unity.Audio.Emitter;
using Cyrotor;
using Data.Input;

public class CreepingNodeLabelLayerPanel : LabelLayerPanel<CreepingNodeLabelLayer>
{
  private List<IWorldEntityWithCulling> filteredList;

  private City city;

  public City City
  {
     get
     {
        return this.city;
     }
     private set
     {
        this.city = value;
        // Every label is unbound and hidden whenever the city changes, including when it changes
        // to null.
        this.UnbindAndHideLabels(0);
     }
  }

  protected override IEnumerator OnLoad()
  {
     yield return base.OnLoad();
     this.filteredList = new List<IWorldEntityWithCulling>();
     yield break;
  }

  protected override void OnUnload()
  {
     this.filteredList.Clear();
     this.filteredList = null;
     base.OnUnload();
  }

  protected override void OnUnloadGame(IGame game)
  {
     // On game unload the list is emptied but kept, because the panel stays loaded; OnUnload
     // discards it.
     this.filteredList.Clear();
     base.OnUnloadGame(game);
  }

  public void SetContent(City city)
  {
     this.City = city;
  }

  protected override void RefreshWorldEntityBinding(AgeTransform tableitem, IWorldEntityWithCulling worldEntity, int index)
  {
     // The cast assumes a WorldCreepingNode, which the filtering in RefreshLayerLabel ensures.
     WorldCreepingNode worldCreepingNode = worldEntity as WorldCreepingNode;
     CreepingNodeLabel component = tableitem.GetComponent<CreepingNodeLabel>();

     // A node owned by another empire is hidden when this empire cannot see its position. With no
     // visibility service, this check is skipped.
     if (worldCreepingNode.CreepingNode.Empire != this.Empire && this.VisibilityService != null && !this.VisibilityService.IsWorldPositionVisibleFor(worldCreepingNode.WorldPosition, this.Empire))
     {
        if (component.Node != null)
        {
           component.Unbind();
        }
        tableitem.Visible = false;
     }
     else
     {
        // Button content refreshes only when Counter is a multiple of ten, or right after a
        // rebind, to limit the treasury and season checks.
        bool refreshButtonsContent = this.Counter % 10 == 0;

        // A label is shown only for the viewing empire's own nodes, and only when that empire has
        // the FactionTraitMimics1 tag. Every other node falls to the else branch and is hidden.
        if (this.Empire.SimulationObject.Tags.Contains("FactionTraitMimics1") && worldCreepingNode.CreepingNode.Empire == this.Empire)
        {
           if (component.Node != worldCreepingNode.CreepingNode)
           {
              if (component.Node != null)
              {
                 component.Unbind();
              }
              component.Bind(worldCreepingNode.CreepingNode, base.GuiService);
              tableitem.Visible = true;
              refreshButtonsContent = true;
           }
                
           Vector3 anchorPosition = worldCreepingNode.AnchorPosition;
           Vector3 v = base.cameraController.Camera.WorldToScreenPoint(anchorPosition);
           // Y is flipped from the camera's bottom-up screen point. With the anchor at (500, 300),
           // an 80x40 label and a 1080-pixel-high screen, the corner lands at (460, 740), centred
           // just above the anchor.
           Vector2 vector = new Vector3(v.x - component.Width * 0.5f, Screen.height - v.y - component.Height);
           vector += component.PositionOffset;
           component.AgeTransform.X = vector.x;
           component.AgeTransform.Y = vector.y;
                 
           if (refreshButtonsContent)
           {
              component.RefreshContent();
           }
        }
        else
        {
           if (component.Node != null)
           {
              component.Unbind();
           }
           tableitem.Visible = false;
        }
     }
  }

  protected override void RefreshLayerLabel()
  {
     if (!base.IsVisible || this.City == null)
     {
        return;
     }
     if (this.WorldEntityCullingService != null)
     {
        this.filteredList.Clear();
        ReadOnlyCollection<IWorldEntityWithCulling> readOnlyCollection;
        // When no visible creeping nodes are reported, the labels are left as they were.
        if (this.WorldEntityCullingService.TryGetVisibleEntities<WorldCreepingNode>(out readOnlyCollection))
        {
           for (int i = 0; i < readOnlyCollection.Count; i++)
           {
              WorldCreepingNode worldCreepingNode = readOnlyCollection[i] as WorldCreepingNode;
              if (worldCreepingNode != null && worldCreepingNode.CreepingNode != null)
              {
                 this.filteredList.Add(worldCreepingNode);
              }
           }

           this.LabelsTable.ReserveChildren(filteredList.Count, LabelPrefab, "CreepingNodeLabel"); 
           this.LabelsTable.RefreshChildrenIList<IWorldEntityWithCulling>(this.filteredList, this.refreshWorldEntityBinding, true, false);
           // Labels past the entries just bound are spare, so they are unbound and hidden.
           this.UnbindAndHideLabels(this.filteredList.Count);
        }
     }
     if (this.LabelLayer != null)
     {
        base.AgeTransform.Alpha = this.LabelLayer.Opacity;
     }
  }

  protected override void UnbindAndHideLabels(int startIndex = 0)
  {
     // With the default start of 0, every label is cleared.
     for (int i = startIndex; i < this.LabelsTable.GetChildren().Count; i++)
     {
        this.LabelsTable.GetChildren()[i].GetComponent<CreepingNodeLabel>().Unbind();
        this.LabelsTable.GetChildren()[i].Visible = false;
     }
  }

  public override void Show(params object[] parameters)
  {
     // The layer stays hidden while a battle meta panel is current.
     if (!(base.GuiService.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel is MetaPanelBattle))
     {
        base.Show(parameters);
     }
  }
}
