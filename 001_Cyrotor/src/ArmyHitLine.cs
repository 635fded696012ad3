/*
 * Fills one GUI row about an army that was hit and lets that row point a client object at map
 * positions. RefreshContent stores the client and both positions; the two callbacks then send an
 * "OnShowLocation" message with one of them, so RefreshContent must run before either callback
 * fires.
 */
using System;
using Cyrotor;
using Cyrotor.Extensions;
using Cyrotor.Graphics;
using Cyrotor.Graphics.Profile;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

public class ArmyHitLine : MonoBehaviour {
	public WorldPosition ArmyWorldPosition { get; private set; }

	public WorldPosition AttackerWorldPosition { get; private set; }

	public void RefreshContent(ArmyHitInfo armyInfo, GameObject client) {
		// A null info leaves the earlier content, positions and client in place.
		if (armyInfo != null) {
			this.selectionClient = client;
			ArmyWorldPosition = armyInfo.ArmyPosition;
			AttackerWorldPosition = armyInfo.AttackerPosition;

			// An army with no units left shows the destroyed icon, so the title starts after it
			// (icon X plus width plus right margin).
			if (armyInfo.ArmyUnitCount == 0) {
				this.DestroyedArmyIcon.Visible = true;
				this.ArmyTitle.AgeTransform.PixelMarginLeft = this.DestroyedArmyIcon.X + this.DestroyedArmyIcon.Width + this.DestroyedArmyIcon.PixelMarginRight;
			} else {
				this.DestroyedArmyIcon.Visible = false;
				this.ArmyTitle.AgeTransform.PixelMarginLeft = this.DestroyedArmyIcon.PixelMarginRight;
			}
			this.ArmyTitle.Text = AgeLocalizer.Instance.LocalizeString("%ArmyDrownedLineTitle").Replace("$ArmyName", armyInfo.ArmyName).Replace("$ArmyUnitCount", armyInfo.ArmyUnitCount.ToString());

			// Travel hits hide and disable the attacker-location button.
			this.ShowLocationAttackerButton.Visible = armyInfo.Hit != ArmyHitInfo.HitType.Travel;
			this.ShowLocationAttackerButton.Enable = armyInfo.Hit != ArmyHitInfo.HitType.Travel;
		}
	}

	private void OnShowLocationArmyCB()
	{
		this.selectionClient.SendMessage("OnShowLocation", ArmyWorldPosition);
	}

	private void OnShowLocationAttackerCB()
	{
		this.selectionClient.SendMessage("OnShowLocation", AttackerWorldPosition);
	}

	public AgePrimitiveLabel ArmyTitle;
	public AgeTransform ShowLocationAttackerButton;
	public AgeTransform DestroyedArmyIcon;
	private GameObject selectionClient;
}
