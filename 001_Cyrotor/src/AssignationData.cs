/*
 * Holds one garrison's hero-assignment needs, one value per name in
 * AILayer_HeroAssignation.HeroAssignationTypeNames, together with the current and wanted hero.
 * Subclasses fill the needs in ComputeSpecialtyNeed, which the base only zeroes. ComputeHeroNeed
 * reads them afterwards and takes their maximum, and ComputeHeroFitness scores a hero against
 * them.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using System;

public class AssignationData
{
	public AssignationData(IGarrison garrison)
	{
		this.Garrison = garrison;
		IGameService gameService = Services.GetService<IGameService>();
		this.gameEntityRepositoryService = gameService.Game.Services.GetService<IGameEntityRepositoryService>();
		this.GarrisonSpecialtyNeed = new float[AILayer_HeroAssignation.HeroAssignationTypeNames.Length];
	}

	public AIData_Unit CurrentHeroAIData { get; set; }

	public IGarrison Garrison { get; set; }

	public float GarrisonHeroNeed { get; set; }

	public float[] GarrisonSpecialtyNeed { get; set; }

	public AIData_Unit WantedHeroAIData { get; set; }

	public virtual bool CheckValidity(Empire owner)
	{
		// The data is valid only while the garrison is still in the entity repository and owned by
		// owner.
		return this.gameEntityRepositoryService.Contains(this.Garrison.GUID) && this.Garrison.Empire == owner;
	}

	public virtual float ComputeHeroFitness(AIData_Unit hero)
	{
		// If no product is positive, the result is 0 and the index stays -1. Example: needs [0.2,
		// 0.8] and fitness [1, 0.5] give products 0.2 and 0.4, so the index is 1.
		float bestFitness = 0f;
		int bestIndex = -1;
		for (int i = 0; i < this.GarrisonSpecialtyNeed.Length; i++)
		{
			float fitness = this.GarrisonSpecialtyNeed[i] * hero.HeroData.CurrentSpecialtyFitness[i];
			if (fitness > bestFitness)
			{
				bestFitness = fitness;
				bestIndex = i;
			}
		}
		// The boost applies only when the best slot is the hero's chosen specialty.
		if (bestIndex == hero.HeroData.ChosenSpecialty)
		{
			bestFitness = AILayer.Boost(bestFitness, hero.HeroData.WantMySpecialtyScore * 0.5f);
		}
		return bestFitness;
	}

	public virtual void ComputeHeroNeed()
	{
		// The result never goes below 0, so all-negative needs leave it at 0.
		this.GarrisonHeroNeed = 0f;
		for (int i = 0; i < this.GarrisonSpecialtyNeed.Length; i++)
		{
			if (this.GarrisonHeroNeed < this.GarrisonSpecialtyNeed[i])
			{
				this.GarrisonHeroNeed = this.GarrisonSpecialtyNeed[i];
			}
		}
	}

	public virtual void ComputeSpecialtyNeed()
	{
		for (int i = 0; i < this.GarrisonSpecialtyNeed.Length; i++)
		{
			this.GarrisonSpecialtyNeed[i] = 0f;
		}
	}

	protected IGameEntityRepositoryService gameEntityRepositoryService;
}
