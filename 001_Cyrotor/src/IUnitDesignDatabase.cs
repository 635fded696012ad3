using System.Collections.Generic;

/// <summary>
/// An empire's unit designs.
/// </summary>
public interface IUnitDesignDatabase
{
	/// <summary>
	/// Gets the available designs that the empire made itself, as opposed to the hidden ones.
	/// </summary>
	IEnumerable<UnitDesign> UserDefinedUnitDesigns { get; }

	IEnumerable<UnitDesign> GetAvailableUnitDesignsAsEnumerable();

	/// <summary>
	/// Gets every design of the database: available, hidden and outdated.
	/// </summary>
	IEnumerable<UnitDesign> GetRegisteredUnitDesignsAsEnumerable();
}
