/*
 * Holds one map region's identity, flags, borders and geometry, and saves and loads that static
 * data in a binary format. Per-game state (points of interest, neighbourhood bits, kaiju garrison
 * id) goes through XML instead. The class also answers ownership questions from three sources in a
 * fixed order: pirate fortresses for oceanic regions that have a naval empire, then a resident
 * kaiju, then the city's empire. OnKaijuMovingIn and OnKaijuMovingOut set the kaiju empire and
 * garrison id that the Kaiju getter later resolves. Regional effects are created lazily on first
 * access to Effects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyrotor;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Framework;
using Cyrotor.Xml.Serialization;
using Cyrotor.Xml;
using Cyrotor.IO;
using System.Xml.Serialization;
using Cyrotor.Unity.Localization;
using IXmlSerializable = Cyrotor.Xml.Serialization.IXmlSerializable;

public class Region : IXmlSerializable, IBinarySerializable
{
	/// <summary>
	/// Marker written after Flags; Deserialize compares the next four bytes with it to decide
	/// whether the continent and visual centre block is present.
	/// </summary>
	public static uint MagicNumber = 6546549u;

	private string userDefinedName;
	private RegionEffects effects;

	public event EventHandler UserDefinedNameChange;

	public Region()
	{
		// Starts with empty borders, an empty name and index -1, so loops over Borders see zero
		// length before Deserialize runs.
		this.Borders = new Region.Border[0];
		this.EmpireBitsForNeighbourhood = 0;
		this.Index = -1;
		this.Name = string.Empty;
	}

	public WorldPosition Barycenter { get; private set; }

	public int MaximumRadiusFromBarycenter { get; private set; }

	public Region.Border[] Borders { get; set; }

	public City City { get; set; }

	public RegionEffects Effects
	{
		get
		{
			// Created on first access and kept afterwards; Dispose does not reset it.
			if (this.effects == null)
			{
				this.effects = new RegionEffects(this);
			}
			return this.effects;
		}
	}

	public int EmpireBitsForNeighbourhood { get; set; }

	public RegionFlags Flags { get; private set; }

	public int ContinentID { get; private set; }

	public WorldPosition VisualCenter { get; set; }

	public int Index { get; private set; }

	public bool IsOcean { get { return (this.Flags & RegionFlags.Oceanic) == RegionFlags.Oceanic; } }

	/// <summary>
	/// A region is wasteland when all bits of either the east-west or the north-south wastes flag
	/// are set.
	/// </summary>
	public bool IsWasteland { get { return ((this.Flags & RegionFlags.WastesEW) == RegionFlags.WastesEW) || ((this.Flags & RegionFlags.WastesNS) == RegionFlags.WastesNS); } }

	public bool IsLand { get { return (this.Flags & RegionFlags.Continent) == RegionFlags.Continent; } }

	[XmlIgnore]
	public string LocalizedName
	{
		get
		{
			// A non-empty user-defined name wins. Otherwise Name is used both as the localization
			// key and as the fallback text, and is returned unchanged when no localization service
			// is registered.
			if (!string.IsNullOrEmpty(this.userDefinedName))
			{
				return this.userDefinedName;
			}
			ILocalizationService localizationService = Services.GetService<ILocalizationService>();
			if (localizationService != null)
			{
				return localizationService.Localize(this.Name, this.Name);
			}
			return this.Name;
		}
	}

	public MinorEmpire MinorEmpire { get; set; }

	public NavalEmpire NavalEmpire { get; set; }

	public KaijuEmpire KaijuEmpire { get; set; }

	public GameEntityGUID KaijuGarrisonGUID { get; set; }

	public GameEntityGUID KaijuArmyGUID { get; set; }

	public Cyrotor.StaticString MinorEmpireFactionName { get; internal set; }

	public string Name { get; private set; }

	public PointOfInterest[] PointOfInterests { get; set; }

	[XmlElement(ElementName = "UserDefinedName")]
	public string UserDefinedName
	{
		get
		{
			return this.userDefinedName;
		}
		set
		{
			// The event fires only on an actual change; ReadXml assigns the field directly, so
			// loading a save raises no event.
			if (this.userDefinedName != value)
			{
				this.userDefinedName = value;
				this.OnUserDefinedNameChange();
			}
		}
	}

	public WorldPosition[] WorldPositions { get; set; }

	public Empire Owner
	{
		get
		{
			// For an oceanic region whose naval empire has a pirate council, the owner is the one
			// empire occupying every fortress in this region; an unoccupied fortress or two
			// different occupants give null. Example: fortresses held by A and A give A, by A and
			// B give null, and no fortress in the region gives null. This branch returns without
			// falling back to kaiju or city.
			if (this.IsOcean && (this.NavalEmpire != null))
			{
				PirateCouncil agency = this.NavalEmpire.GetAgency<PirateCouncil>();
				if (agency != null)
				{
					Empire result = null;
					for (int i = 0; i < agency.Fortresses.Count; i++)
					{
						if (agency.Fortresses[i].Region.Index == this.Index)
						{
							if (agency.Fortresses[i].Occupant == null)
							{
								result = null;
								break;
							}
							else if (result == null)
							{
								result = agency.Fortresses[i].Occupant;
							}
							else if (result != agency.Fortresses[i].Occupant)
							{
								result = null;
								break;
							}
						}
					}
					return result;
				}
			}
			// A kaiju in army mode does not own the region, so ownership falls through to the
			// city.
			if (this.KaijuEmpire != null && this.Kaiju != null && !this.Kaiju.OnArmyMode())
			{
                return this.Kaiju.Empire;
            }
			else if (this.City != null && this.City.Empire != null)
			{
				return this.City.Empire;
			}
			return null;
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
	}

	public bool ContainsWorldPosition(WorldPosition worldPosition)
	{
		// Invalid positions are never members; otherwise this is a linear scan of WorldPositions
		// using WorldPosition equality.
		if (!worldPosition.IsValid)
		{
			return false;
		}
		for (int index = 0; index < this.WorldPositions.Length; index++)
		{
			if (this.WorldPositions[index] == worldPosition)
			{
				return true;
			}
		}
		return false;
	}

	public void ConvertContinentID(int newContinentID)
	{
		this.ContinentID = newContinentID;
	}

	void IBinarySerializable.Deserialize(BinaryReader reader)
	{
		// The index is stored as 16 bits, so it must lie in the short range to survive a round
		// trip through Serialize.
		this.Index = (int)reader.ReadInt16();
        this.Name = reader.ReadString();
        this.MinorEmpireFactionName = reader.ReadString();
        this.Flags = (RegionFlags)reader.ReadUInt32();
        // These four bytes are either MagicNumber or the start of the border count.
        uint revealFlag = reader.ReadUInt32();
        if (MagicNumber == revealFlag)
        {
            this.ContinentID = (int)reader.ReadByte();
            short vx = reader.ReadInt16();
            short vz = reader.ReadInt16();
            this.VisualCenter = new WorldPosition(vx, vz);
        }
        else
        {
            // No marker: rewind the four bytes so they are read again as the border count, leaving
            // ContinentID and VisualCenter unchanged. This needs a seekable stream.
            reader.BaseStream.Position -= 4;
        }
        int bordersNum = reader.ReadInt32();
		this.Borders = new Region.Border[bordersNum];
		for (int i = 0; i < this.Borders.Length; i++)
		{
			this.Borders[i] = new Region.Border();
			((IBinarySerializable)this.Borders[i]).Deserialize(reader);
        }
		// A grid of float triples grouped by row is read and discarded, only so the reader lands
		// on the barycenter.
		int maxRowPlus1 = reader.ReadInt32();
		for (int i = 0; i < maxRowPlus1; i++)
		{
			short rowIndex = reader.ReadInt16();
			int maxColumnPlus1 = reader.ReadInt32();
			for (int j = 0; j < maxColumnPlus1; j++)
			{
                reader.ReadSingle();
                reader.ReadSingle();
                reader.ReadSingle();
            }
		}
		short col = reader.ReadInt16();
		short row = reader.ReadInt16();
		this.Barycenter = new WorldPosition((int)col, (int)row);
        this.MaximumRadiusFromBarycenter = reader.ReadInt32();
	}

	void IBinarySerializable.Serialize(BinaryWriter writer)
	{
        writer.Write((short)this.Index);
        writer.Write(this.Name);
        writer.Write(this.MinorEmpireFactionName);
        writer.Write((uint)this.Flags);
        // The cast to int writes the same four bytes that Deserialize reads back as a uint, so the
        // marker comparison matches.
        writer.Write((int)MagicNumber);
        // ContinentID is narrowed to a byte, so only values 0 to 255 survive a round trip.
        writer.Write((byte)this.ContinentID);
		writer.Write(this.VisualCenter.Row);
		writer.Write(this.VisualCenter.Column);
        writer.Write(this.Borders.Length);
		for (int i = 0; i < this.Borders.Length; i++)
        {
            ((IBinarySerializable)this.Borders[i]).Serialize(writer);
        }
        // A zero row count makes Deserialize skip its float grid loop entirely.
        writer.Write(0); // dummy
        writer.Write((short)this.Barycenter.Row);
        writer.Write((short)this.Barycenter.Column);
        writer.Write(this.MaximumRadiusFromBarycenter);
    }

	public virtual void ReadXml(XmlReader reader)
	{
		IGameService gameService = Services.GetService<IGameService>();
		// Requires a running game with an entity repository, because each loaded point of interest
		// is registered there.
		IGameEntityRepositoryService gameEntityRepositoryService = (gameService.Game as IGame).Services.GetService<IGameEntityRepositoryService>();
		int versionAttribute = reader.ReadVersionAttribute();
		this.userDefinedName = reader.GetAttribute("UserDefinedName");
		reader.ReadStartElement();
		// Count fixes how many elements are read; entries that deserialize to null are skipped, so
		// PointOfInterests can end up shorter than Count.
		int pointOfInterestCount = reader.GetAttribute<int>("Count");
		reader.ReadStartElement("PointsOfInterest");
		List<PointOfInterest> pointsOfInterest = new List<PointOfInterest>();
		for (int i = 0; i < pointOfInterestCount; i++)
		{
			PointOfInterest pointOfInterest = reader.ReadElementSerializable<PointOfInterest>();
			if (pointOfInterest != null)
			{
				// Each point of interest is linked back to this region before Refresh runs and
				// before registration.
				pointOfInterest.Region = this;
				pointOfInterest.Refresh(true);
				pointsOfInterest.Add(pointOfInterest);
				gameEntityRepositoryService.Register(pointOfInterest);
			}
		}
		this.PointOfInterests = pointsOfInterest.ToArray();
		reader.ReadEndElement("PointsOfInterest");
		this.EmpireBitsForNeighbourhood = reader.ReadElementString<int>("EmpireBitsForNeighbourhood");
		// KaijuGarrisonGUID exists only from version 2, the version WriteXml writes; earlier saves
		// keep the default id.
		if (versionAttribute >= 2)
		{
			this.KaijuGarrisonGUID = reader.ReadElementString<ulong>("KaijuGarrisonGUID");
		}
	}

	public virtual void WriteXml(XmlWriter writer)
	{
		writer.WriteVersionAttribute(2);
		writer.WriteAttributeString<int>("Index", this.Index);
		if (!string.IsNullOrEmpty(this.userDefinedName))
		{
			writer.WriteAttributeString("UserDefinedName", this.userDefinedName);
		}
		writer.WriteStartElement("PointsOfInterest");
		// A null array is saved as Count 0, which ReadXml loads back as an empty array.
		if (this.PointOfInterests != null)
		{
			writer.WriteAttributeString<int>("Count", this.PointOfInterests.Length);
			for (int index = 0; index < this.PointOfInterests.Length; index++)
			{
				IXmlSerializable connected = this.PointOfInterests[index];
				writer.WriteElementSerializable<IXmlSerializable>(ref connected);
			}
		}
		else
		{
			writer.WriteAttributeString<int>("Count", 0);
		}
		writer.WriteEndElement();

		writer.WriteElementString<int>("EmpireBitsForNeighbourhood", this.EmpireBitsForNeighbourhood);
		writer.WriteElementString<ulong>("KaijuGarrisonGUID", (ulong)this.KaijuGarrisonGUID);
	}

	public bool BelongToEmpire(Empire empire)
	{
		return this.BelongToEmpire(empire.Index);
	}

	public bool BelongToEmpire(int empireIndex)
	{
		// For oceanic regions with a pirate council, the region belongs to the empire only if at
		// least one fortress lies in it and every such fortress is occupied by that empire. As in
		// Owner, this branch decides the answer alone.
		if (this.IsOcean && (this.NavalEmpire != null))
		{
			PirateCouncil agency = this.NavalEmpire.GetAgency<PirateCouncil>();
			if (agency != null)
			{
				int fortressCount = 0;
				for (int i = 0; i < agency.Fortresses.Count; i++)
				{
					if (agency.Fortresses[i].Region.Index == this.Index)
					{
						fortressCount++;
						if (!agency.Fortresses[i].IsOccupied || (empireIndex != agency.Fortresses[i].Occupant.Index))
						{
							return false;
						}
					}
				}
				if (fortressCount == 0)
				{
					return false;
				}
				return true;
			}
		}
		// Unlike Owner, a kaiju in army mode still counts here; only its garrison's empire index
		// is compared.
		if(this.KaijuEmpire != null && this.Kaiju != null)
		{
			KaijuGarrison KaijuGarrison = this.Kaiju.KaijuGarrison;
			if (KaijuGarrison != null && KaijuGarrison.Empire.Index == empireIndex)
			{
                return true;
            }
        }
		if (this.City != null && (this.City.Empire != null) && (this.City.Empire.Index == empireIndex))
		{
			return true;
		}
		return false;
	}

	public bool IsRegionColonized()
	{
        // Any recorded kaiju empire counts as colonized, even when there is no city.
        if (this.KaijuEmpire != null)
        {
            return true;
        }
		else if (this.City != null && (this.City.Empire != null))
		{
			return true;
		}
		return false;
	}

	public Kaiju Kaiju
	{
        get
        {
            // Prefers the council's live Kaiju. When that is null, it looks up the garrison stored
            // under KaijuGarrisonGUID in the game's entity repository and returns that garrison's
            // Kaiju, or null when the id is not found.
            if (this.KaijuEmpire != null)
            {
                KaijuCouncil agency = this.KaijuEmpire.GetAgency<KaijuCouncil>();
                if (agency != null)
				{
                    if (agency.Kaiju != null)
                    {
                        return agency.Kaiju;
                    }
					else
					{
                        IGameService gameService = Services.GetService<IGameService>();
                        IGameEntityRepositoryService gameEntityRepositoryService = (gameService.Game as IGame).Services.GetService<IGameEntityRepositoryService>();
                        KaijuGarrison kaijuGarrison = null;
                        if (gameEntityRepositoryService.TryGetValue<KaijuGarrison>(this.KaijuGarrisonGUID, out kaijuGarrison))
						{
                            return kaijuGarrison.Kaiju;
                        }
                        return null;
                    }
				}
            }
            return null;
		}
	}

	protected virtual void Dispose(bool disposing)
	{
		// Points of interest are disposed first; the arrays are then replaced with empty ones
		// rather than null, so later loops over them see zero length.
		if (disposing)
		{
			this.MinorEmpire = null;
			for (int i = 0; this.PointOfInterests != null && i < this.PointOfInterests.Length; i++)
			{
				this.PointOfInterests[i].Dispose();
			}
			this.PointOfInterests = new PointOfInterest[0];
			this.City = null;
			this.Borders = new Region.Border[0];
		}
	}

	protected virtual void OnUserDefinedNameChange()
	{
		if (this.UserDefinedNameChange != null)
		{
			this.UserDefinedNameChange(this, EventArgs.Empty);
		}
	}

    public void OnKaijuMovingIn(Kaiju Kaiju)
    {
        // Records the kaiju's empire and garrison id, which the Kaiju getter, Owner,
        // BelongToEmpire and IsRegionColonized read afterwards.
        this.KaijuEmpire = Kaiju.KaijuEmpire;
        this.KaijuGarrisonGUID = Kaiju.KaijuGarrison.GUID;
    }

    public void OnKaijuMovingOut(Kaiju kaiju)
    {
        // Clears both values, so the Kaiju getter returns null and ownership reverts to the city.
        this.KaijuEmpire = null;
        this.KaijuGarrisonGUID = GameEntityGUID.Zero;
    }

    public void OnArmyEnter(Army army)
    {
    }

    public void OnArmyLeave(Army army)
    {
    }

    /// <summary>
    /// Shared edge with one neighbouring region: the neighbour's index and the positions along the
    /// edge.
    /// </summary>
    public class Border : IBinarySerializable
	{
        public Border()
		{
			// -1 marks no neighbour until the other constructor or Deserialize sets one.
			this.NeighbourRegionIndex = -1;
			this.WorldPositions = new WorldPosition[0];
		}

		public Border(int regionIndex, WorldPosition[] worldPositions)
		{
			this.NeighbourRegionIndex = regionIndex;
			this.WorldPositions = worldPositions;
		}

		public int NeighbourRegionIndex { get; private set; }

		public WorldPosition[] WorldPositions { get; private set; }

		void IBinarySerializable.Deserialize(BinaryReader reader)
		{
			// Layout: a 16-bit neighbour index, a 32-bit position count, then one pair of 32-bit
			// integers per position, read in the order Serialize writes them.
			this.NeighbourRegionIndex = (int)reader.ReadInt16();
			this.WorldPositions = new WorldPosition[reader.ReadInt32()];
			for (int i = 0; i < this.WorldPositions.Length; i++)
			{
				int row = reader.ReadInt32();
				int column = reader.ReadInt32();
				this.WorldPositions[i] = new WorldPosition(row, column);
			}
		}

		void IBinarySerializable.Serialize(BinaryWriter writer)
		{
			// The neighbour index is narrowed to short, matching the 16-bit read in Deserialize.
			writer.Write((short)this.NeighbourRegionIndex);
			writer.Write(this.WorldPositions.Length);
			for (int i = 0; i < this.WorldPositions.Length; i++)
			{
				writer.Write((int)this.WorldPositions[i].Row);
				writer.Write((int)this.WorldPositions[i].Column);
			}
		}
	}
}
