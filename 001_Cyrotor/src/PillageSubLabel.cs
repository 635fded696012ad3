/*
 * Small label over a point of interest that shows its pillage state, either as a pillaged icon
 * with a turn count or as an ongoing pillage drawn with three ring sectors. Bind stores the point
 * of interest, and RefreshContent fetches the game's services on each call, toggles the icons,
 * tints by the owning city's empire color and computes the sector angles and tooltip. The
 * pillaging army is cached between refreshes and looked up again by GUID only when it changes.
 */
using System;
using Cyrotor.Unity.Game;
using Cyrotor.Extensions;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;
using UnityEngine;
    public class PillageSubLabel : MonoBehaviour
    {
        public PointOfInterest PointOfInterest { get; private set; }

        public AgeTransform AgeTransform;

        public AgePrimitiveImage PillagingIcon;

        public AgePrimitiveImage PillagedIcon;

        public AgePrimitiveSector PillagingDefense;

        public AgePrimitiveSector PillagingOffense;

        public AgePrimitiveSector PillagingIncrement;

        public AgeTransform PillagedDurationGroup;

        public AgePrimitiveLabel PillagedDurationLabel;

        public AgePrimitiveArc CoverCircle;

        /// <summary>
        /// Neutral grey, 178/255 (about 0.698) on each channel, used when the active player should
        /// not see who is pillaging.
        /// </summary>
        public Color UnknownPillagerColor = new Color(178f / 255f, 178f / 255f, 178f / 255f);

        public Vector2 WantedPosition;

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

        /// <summary>
        /// Cached army whose GUID should match the point of interest's ArmyPillaging; it stays null
        /// when the lookup fails, so the lookup is retried on every refresh.
        /// </summary>
        private Army pillagingArmy;

        /// <summary>
        /// Kept between refreshes, so when neither the pillaged nor the pillaging branch runs, the
        /// tooltips get the previous text.
        /// </summary>
        private string tooltip = string.Empty;

        public void Bind(PointOfInterest pointOfInterest, IGuiService guiService)
        {
            // Rebinding to the same point of interest keeps the cached army; a different one
            // clears it first.
            if (this.PointOfInterest != null && this.PointOfInterest != pointOfInterest)
            {
                this.Unbind();
            }
            this.PointOfInterest = pointOfInterest;
        }

        public void Unbind()
        {
            this.PointOfInterest = null;
            this.pillagingArmy = null;
        }

        public void RefreshContent()
        {
            if (this.PointOfInterest == null)
            {
                return;
            }

            IGameService gameService = Services.GetService<IGameService>();


            IGameEntityRepositoryService gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();

            IPlayerControllerRepositoryService playerControllerRepositoryService = gameService.Game.Services.GetService<IPlayerControllerRepositoryService>();

            IVisibilityService visibilityService = gameService.Game.Services.GetService<IVisibilityService>();

            // ArmyPillaging holds the GUID of the pillaging army, and it is valid only while an
            // army is pillaging.
            bool isPillaging = this.PointOfInterest.ArmyPillaging.IsValid;
            this.PillagingIcon.AgeTransform.Visible = isPillaging;
            this.PillagingDefense.AgeTransform.Visible = isPillaging;
            this.PillagingOffense.AgeTransform.Visible = isPillaging;
            this.PillagingIncrement.AgeTransform.Visible = isPillaging;

            bool isPillaged = this.PointOfInterest.SimulationObject.Tags.Contains(DepartmentOfDefense.PillageStatusDescriptor);
            this.PillagedIcon.AgeTransform.Visible = isPillaged;
            this.PillagedDurationGroup.Visible = isPillaged;

            // White is the fallback when the point of interest has no region, the region no city,
            // or the city no empire.
            Color empireColor = Color.white;
            if (this.PointOfInterest.Region != null && this.PointOfInterest.Region.City != null && this.PointOfInterest.Region.City.Empire != null)
            {
                empireColor = this.PointOfInterest.Region.City.Empire.Color;
            }
            this.CoverCircle.TintColor = empireColor;

            IGameEntity gameEntity;
            // The army is looked up again only when nothing is cached or the pillager's GUID has
            // changed.
            if (this.pillagingArmy == null || this.pillagingArmy.GUID != this.PointOfInterest.ArmyPillaging)
            {
                this.pillagingArmy = null;
                if (gameEntityRepositoryService.TryGetValue(this.PointOfInterest.ArmyPillaging, out gameEntity))
                {
                   this.pillagingArmy = (gameEntity as Army);
                }
            }

            // Pillaged is checked first, so when both states hold only the cooldown is shown.
            if (isPillaged)
            {
                float maximumPillageCooldown = this.PointOfInterest.GetPropertyValue(SimulationProperties.MaximumPillageCooldown);
                float pillageCooldown = this.PointOfInterest.GetPropertyValue(SimulationProperties.PillageCooldown);
                // Difference of the two cooldown properties, rounded; for example a maximum of 10
                // and a cooldown of 3.4 give 6.6, shown as 7 turns.
                int totalTurns = Mathf.RoundToInt(maximumPillageCooldown - pillageCooldown);

                this.PillagedDurationLabel.Text = (AgeLocalizer.Instance.LocalizeString("%TurnNumberFormat")).Replace("$NumberOfTurns", totalTurns.ToString());
                this.tooltip = (AgeLocalizer.Instance.LocalizeString("%PointOfInterestLabelPillagedStatusDescription")).Replace("$Value", this.PillagedDurationLabel.Text);
            }
            else if (isPillaging)
            {
                float pillageDefense = this.PointOfInterest.GetPropertyValue(SimulationProperties.PillageDefense);
                float maximumPillageDefense = this.PointOfInterest.GetPropertyValue(SimulationProperties.MaximumPillageDefense);
                // A zero maximum is replaced by one, which keeps the divisions below finite.
                if (maximumPillageDefense == 0f)
                {
                    maximumPillageDefense = 1f;
                }

                // The second value is the defense minus the army's PillagePower, while the third
                // stays equal to the current defense; with no cached army both equal the defense.
                float pillageDefense2 = pillageDefense;
                float pillageDefense3 = pillageDefense;
                if (this.pillagingArmy != null)
                {
                    pillageDefense2 -= this.pillagingArmy.GetPropertyValue(SimulationProperties.PillagePower);
                    Cyrotor.Unity.Game.Empire empire = playerControllerRepositoryService.ActivePlayerController.Empire;
                    // The pillager's color is hidden only when it belongs to another empire and is
                    // either privateers or on a position the active empire cannot see.
                    if (this.pillagingArmy.Empire.Index != empire.Index && (this.pillagingArmy.IsPrivateers || !visibilityService.IsWorldPositionVisibleFor(this.pillagingArmy.WorldPosition, empire as global::Empire)))
                    {
                        this.PillagingOffense.TintColor = this.UnknownPillagerColor;
                    }
                    else
                    {
                        this.PillagingOffense.TintColor = this.pillagingArmy.GetEmpireColor(empire as global::Empire);
                    }
                    // With no cached army neither tint is set here, so both keep the colors they
                    // had before.
                    this.PillagingIncrement.TintColor = this.PillagingOffense.TintColor;
                }

                this.tooltip = "%PointOfInterestLabelPillagingStatusDescription";
                // The offense arc covers the share of defense already lost; for example a defense
                // of 30 out of 120 gives a ratio of 0.25 and a max angle of 270.
                this.PillagingOffense.MaxAngle = Mathf.Round((1f - Mathf.Clamp(pillageDefense / maximumPillageDefense, 0f, 1f)) * 360f);
                // Because the third value equals the current defense, the increment starts exactly
                // where the offense arc ends.
                this.PillagingIncrement.MinAngle = Mathf.Round((1f - Mathf.Clamp(pillageDefense3 / maximumPillageDefense, 0f, 1f)) * 360f);

                AgeModifierSector ageModifierSector = this.PillagingIncrement.GetComponent<AgeModifierSector>();
                ageModifierSector.StartMaxAngle = this.PillagingIncrement.MinAngle;
                // Continuing the example, a PillagePower of 20 leaves 10 out of 120, a ratio of
                // about 0.083, so the increment's max angle runs from 270 to 330.
                ageModifierSector.EndMaxAngle = Mathf.Round((1f - Mathf.Clamp(pillageDefense2 / maximumPillageDefense, 0f, 1f)) * 360f);

                this.PillagingDefense.TintColor = empireColor;

                ageModifierSector = this.PillagingDefense.GetComponent<AgeModifierSector>();
                ageModifierSector.StartMinAngle = this.PillagingIncrement.MinAngle;
                // The defense arc's min angle moves over the same range, from 270 to 330, so the
                // two sectors meet at one edge.
                ageModifierSector.EndMinAngle = Mathf.Round((1f - Mathf.Clamp(pillageDefense2 / maximumPillageDefense, 0f, 1f)) * 360f);
            }

            // Both tooltips get the same text, and either may be missing on the object.
            if (this.AgeTransform.AgeTooltip != null)
            {
                this.AgeTransform.AgeTooltip.Content = this.tooltip;
            }
            if (this.PillagedDurationGroup.AgeTooltip != null)
            {
                this.PillagedDurationGroup.AgeTooltip.Content = this.tooltip;
            }
        }
    }
