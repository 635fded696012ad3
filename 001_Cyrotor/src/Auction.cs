/*
 * Holds the items an auction can sell and sells them one at a time. A subclass fills the list in
 * GatherAuctionItems after calling this base version, which clears it. SortAuctionItems must run
 * next, because SellNext checks the score threshold only on the head item. The subclass's SellOne
 * performs each sale.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyrotor.Unity.Game.Orders;

public abstract class Auction<T> : IAuction where T : IAuctionItem
{
	private List<T> items = new List<T>();

	[XmlIgnore]	
	public List<T> AuctionItems
	{
		get
		{
			return this.items;
		}
	}

	[XmlAttribute]
	public bool DescendantSort { get; set; }

	[XmlAttribute]
	public float MaximumNumberOfSale { get; set; }

	[XmlAttribute]
	public float MaximumScoreToSale { get; set; }

	[XmlAttribute]
	public int Priority { get; set; }

	public int SalableItemCount
	{
		get
		{
			return this.items.Count;
		}
	}

	protected Auction()
		: base()
	{
	}

	public virtual void GatherAuctionItems(Empire empire)
	{
		this.items.Clear();
	}

	public Order SellNext(Empire empire, ref List<AuctionInstruction> instructions)
	{
		Order order = null;
		if (this.items.Count > 0)
		{
			T t = this.items[0];
			// With DescendantSort the best item is first, so once the head misses
			// MaximumScoreToSale no later item can pass. The whole list is dropped. For example,
			// with scores 9, 5, 2 and threshold 4, items 9 and 5 are sold and the list clears at
			// 2.
			if (this.DescendantSort)
			{
				if (t.Score < this.MaximumScoreToSale)
				{
					this.items.Clear();
					return order;
				}
			}
			else if (t.Score > this.MaximumScoreToSale)
			{
				this.items.Clear();
				return order;
			}
			order = this.SellOne(empire, t, ref instructions);
			// An item whose NeedToBeRemoved is false stays at the head and is offered again on the
			// next SellNext.
			if (t.NeedToBeRemoved)
			{
				this.items.RemoveAt(0);
			}
		}
		return order;
	}

	public virtual void SortAuctionItems()
	{
		if (this.DescendantSort)
		{
			// Negating CompareTo reverses the order, so the highest-scoring item comes first.
			this.items.Sort((T left, T right) => -1 * left.CompareTo(right));
		}
		else
		{
			this.items.Sort((T left, T right) => left.CompareTo(right));
		}
	}

	protected abstract Order SellOne(Empire empire, T auctionItem, ref List<AuctionInstruction> instructions);
}
