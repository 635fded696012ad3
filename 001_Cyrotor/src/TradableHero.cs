using Cyrotor;

/// <summary>
/// A hero for sale on the market; its category is the heroes'.
/// </summary>
public class TradableHero : TradableUnit
{
	public static readonly StaticString ReadOnlyCategory = TradableUnit.ReadOnlyHeroCategory;
}
