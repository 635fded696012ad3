// Framework replacement: the GUI toolkit's transform (global namespace), the rectangle of a GUI
// element: its place and size, alpha, enable and visible state, its tooltip and its children
// (table items made from a prefab). It keeps state; nothing is drawn or laid out.
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// The rectangle of a GUI element and the table of its children.
/// </summary>
public class AgeTransform : MonoBehaviour
{
    private readonly List<AgeTransform> children = new List<AgeTransform>();

    private AgeTransform parent;

    /// <summary>
    /// Fills a table item from an element of the list it shows.
    /// </summary>
    public delegate void RefreshTableItem<T>(AgeTransform tableItem, T item, int index);

    public float X { get; set; }

    public float Y { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    public Rect Position
    {
        get
        {
            return new Rect(this.X, this.Y, this.Width, this.Height);
        }

        set
        {
            this.X = value.x;
            this.Y = value.y;
            this.Width = value.width;
            this.Height = value.height;
        }
    }

    public float Scale { get; set; } = 1f;

    public float Alpha { get; set; } = 1f;

    public bool Enable { get; set; } = true;

    public bool Visible { get; set; } = true;

    public float PercentLeft { get; set; }

    public float PercentRight { get; set; }

    public float PixelMarginLeft { get; set; }

    public float PixelMarginRight { get; set; }

    public float PixelMarginTop { get; set; }

    public float PixelMarginBottom { get; set; }

    public float PixelOffsetLeft { get; set; }

    public float PixelOffsetRight { get; set; }

    public float PixelOffsetTop { get; set; }

    public float PixelOffsetBottom { get; set; }

    public float HorizontalSpacing { get; set; }

    public float VerticalSpacing { get; set; }

    public bool AttachTop { get; set; }

    public bool AttachBottom { get; set; }

    public bool NoOverroll { get; set; }

    public bool CoversMouse { get; set; }

    public bool GrabsWheel { get; set; }

    public bool StopSearchingForTooltips { get; set; }

    public bool StartNewMesh { get; set; }

    /// <summary>
    /// Gets or sets the order that Sort puts the children in (none keeps their order).
    /// </summary>
    public IComparer<AgeTransform> ChildrenComparer { get; set; }

    /// <summary>
    /// Gets the tooltip of this element, or null when it has none.
    /// </summary>
    public AgeTooltip AgeTooltip
    {
        get
        {
            return this.GetComponent<AgeTooltip>();
        }
    }

    public bool HasModifiers
    {
        get
        {
            return this.gameObject.GetComponents<AgeModifier>().Length > 0;
        }
    }

    public List<AgeTransform> GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Gets the components of type T of the children, of the visible ones only unless told
    /// otherwise.
    /// </summary>
    public List<T> GetChildren<T>(bool includeHidden)
    {
        return this.children.Where(child => includeHidden || child.Visible).Select(child => child.GetComponent<T>()).Where(component => component != null).ToList();
    }

    public bool IsChildOf(AgeTransform ageTransform)
    {
        for (AgeTransform ancestor = this.parent; ancestor != null; ancestor = ancestor.parent)
        {
            if (ancestor == ageTransform)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Makes a child from the prefab and adds it at the end of the children.
    /// </summary>
    public AgeTransform InstanciateChild(Transform prefab, string name)
    {
        Transform instance = UnityEngine.Object.Instantiate(prefab);
        instance.gameObject.name = name;
        instance.parent = this.transform;
        AgeTransform child = instance.GetComponent<AgeTransform>() ?? instance.gameObject.AddComponent<AgeTransform>();
        child.parent = this;
        this.children.Add(child);
        return child;
    }

    /// <summary>
    /// Makes children from the prefab until there are at least count of them.
    /// </summary>
    public void ReserveChildren(int count, Transform prefab, string name)
    {
        while (this.children.Count < count)
        {
            this.InstanciateChild(prefab, name + this.children.Count);
        }
    }

    public void ReserveChildren<T>(int count, Transform prefab, string name)
    {
        this.ReserveChildren(count, prefab, name);
    }

    /// <summary>
    /// Fills the first children from the list, one item each; with hideUnused, those children are
    /// shown and the others hidden. Nothing is drawn, so an immediate refresh is no different.
    /// </summary>
    public void RefreshChildrenIList<T>(IList<T> list, RefreshTableItem<T> refreshItem, bool hideUnused, bool immediate)
    {
        for (int index = 0; index < this.children.Count; index++)
        {
            if (hideUnused)
            {
                this.children[index].Visible = index < list.Count;
            }

            if (index < list.Count)
            {
                refreshItem(this.children[index], list[index], index);
            }
        }
    }

    /// <summary>
    /// Puts the children in the order of ChildrenComparer.
    /// </summary>
    public void Sort()
    {
        if (this.ChildrenComparer != null)
        {
            List<AgeTransform> sorted = this.children.OrderBy(child => child, this.ChildrenComparer).ToList();
            this.children.Clear();
            this.children.AddRange(sorted);
        }
    }

    /// <summary>
    /// Places the children in the table; nothing is laid out here.
    /// </summary>
    public void ArrangeChildren()
    {
    }

    /// <summary>
    /// Applies the pending layout; nothing is laid out here.
    /// </summary>
    public void ApplyDirtyStructure()
    {
    }

    public void DestroyAllChildren()
    {
        foreach (AgeTransform child in this.children)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        this.children.Clear();
    }

    public void StartAllModifiers(bool recursive, bool reverse)
    {
        foreach (AgeModifier modifier in this.GetModifiers(recursive))
        {
            if (reverse)
            {
                modifier.StartAnimationReverse();
            }
            else
            {
                modifier.StartAnimation();
            }
        }
    }

    public void ResetAllModifiers(bool recursive, bool toEnd)
    {
        foreach (AgeModifier modifier in this.GetModifiers(recursive))
        {
            if (toEnd)
            {
                modifier.ResetToEnd();
            }
            else
            {
                modifier.Reset();
            }
        }
    }

    private IEnumerable<AgeModifier> GetModifiers(bool recursive)
    {
        IEnumerable<AgeModifier> modifiers = this.gameObject.GetComponents<AgeModifier>();
        return recursive ? modifiers.Concat(this.children.SelectMany(child => child.GetModifiers(true))) : modifiers;
    }
}
