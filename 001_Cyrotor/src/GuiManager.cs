using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI service of the scene. It makes a panel the first time it is asked for, as the panel's
/// prefab would: a game object with the panel's component, whose control fields hold blank
/// controls of their declared types (no layout is shipped: a list of controls is empty), the
/// prefab of a table's item holding the item's component; then it loads the panel, with the
/// running game if there is one, shows and hides it, and unloads the panels at the end.
/// It is the tooltip service too: the tooltip of the element under the mouse is shown by the
/// features that its class lists in Gui/Tooltips.xml, each made as a panel the first time and read
/// from its element of the class, and shown with the tooltip's content and data. It is the mouse
/// cursor service too: it keeps the keys of the cursor's look.
/// </summary>
public class GuiManager : Manager, IGuiService, IGuiTooltipService, IMouseCursorService
{
	/// <summary>
	/// What the prefabs hold beside some kinds of controls: a button is drawn by its image, a
	/// sector is animated by its sector modifier, a label has its normal and hover colours.
	/// </summary>
	private static readonly Dictionary<Type, Type> PrefabCompanions = new Dictionary<Type, Type>
	{
		{ typeof(AgeControlButton), typeof(AgePrimitiveImage) },
		{ typeof(AgePrimitiveSector), typeof(AgeModifierSector) },
		{ typeof(AgeModifierSector), typeof(AgePrimitiveSector) },
		{ typeof(AgePrimitiveLabel), typeof(AgeModifierColorSwitch) },
	};

	private readonly Dictionary<Type, GuiPanel> guiPanels = new Dictionary<Type, GuiPanel>();

	private readonly Dictionary<StaticString, XmlElement> tooltipClasses = new Dictionary<StaticString, XmlElement>();

	private readonly List<XmlElement> tables = new List<XmlElement>();

	private readonly List<XmlElement> callbacks = new List<XmlElement>();

	private readonly Dictionary<StaticString, GuiPanelFeature[]> tooltipFeatures = new Dictionary<StaticString, GuiPanelFeature[]>();

	private Dictionary<StaticString, Type> featureTypes;

	private AgeTooltip shownTooltip;

	private readonly List<StaticString> mouseCursorKeys = new List<StaticString>();

	public IGuiPanelHelper GuiPanelHelper { get; private set; }

	/// <summary>
	/// Gets the parser that writes the simulation's effects for the GUI.
	/// </summary>
	public IGuiSimulationParser GuiSimulationParser { get; private set; }

	public override IEnumerator BindServices()
	{
		yield return base.BindServices();
		this.GuiPanelHelper = new GuiPanelHelper();
		this.GuiSimulationParser = new GuiSimulationParser(this);
		Services.AddService<IGuiService>(this);
		Services.AddService<Cyrotor.Unity.Gui.IGuiService>(this);
		string path = Path.Combine(UnityEngine.Application.dataPath, "Gui", "Tooltips.xml");
		if (File.Exists(path))
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			foreach (XmlElement tooltipClass in document.DocumentElement.GetElementsByTagName("Tooltip"))
			{
				this.tooltipClasses[tooltipClass.GetAttribute("Class")] = tooltipClass;
			}
		}
		Services.AddService<IGuiTooltipService>(this);
		path = Path.Combine(UnityEngine.Application.dataPath, "Gui", "Layouts.xml");
		if (File.Exists(path))
		{
			XmlDocument document = new XmlDocument();
			document.Load(path);
			this.tables.AddRange(document.DocumentElement.GetElementsByTagName("Table").Cast<XmlElement>());
			this.callbacks.AddRange(document.DocumentElement.GetElementsByTagName("Callback").Cast<XmlElement>());
		}
		Services.AddService<Cyrotor.Unity.Gui.IGuiTooltipService>(this);
		Services.AddService<IMouseCursorService>(this);
	}

	/// <summary>
	/// Gives the tooltip anchor of the meta panel that the world screen shows, if any.
	/// </summary>
	public AgeTransform GetCursorTooltipAnchor()
	{
		MetaPanel metaPanel = this.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel;
		return (metaPanel == null) ? null : metaPanel.GetTooltipAnchor();
	}

	public AgeTooltipAnchorMode GetCursorTooltipAnchorMode()
	{
		MetaPanel metaPanel = this.GetGuiPanel<GameWorldScreen>().CurrentMetaPanel;
		return (metaPanel == null) ? default(AgeTooltipAnchorMode) : metaPanel.GetTooltipAnchorMode();
	}

	/// <summary>
	/// Gets the keys of the mouse cursor's look, in the order they were added (an element under
	/// the mouse, a world cursor's state, adds its key while it holds).
	/// </summary>
	public IList<StaticString> MouseCursorKeys
	{
		get
		{
			return this.mouseCursorKeys.AsReadOnly();
		}
	}

	public void AddKey(StaticString key)
	{
		this.mouseCursorKeys.Add(key);
	}

	public void RemoveKey(StaticString key)
	{
		this.mouseCursorKeys.Remove(key);
	}

	/// <summary>
	/// The cursors' art is missing, so the cursor never changes.
	/// </summary>
	public bool ChangeMouseCursor(StaticString cursorName)
	{
		return false;
	}

	/// <summary>
	/// A symbol is the text of the localization key "%" + name + "Symbol" (the key itself when it
	/// has no text); an empty name has none.
	/// </summary>
	public bool TryFormatSymbol(StaticString symbolName, out string symbol, bool localize)
	{
		symbol = null;
		if (StaticString.IsNullOrEmpty(symbolName))
		{
			return false;
		}
		symbol = "%" + symbolName + "Symbol";
		if (localize)
		{
			symbol = AgeLocalizer.Instance.LocalizeString(symbol);
		}
		return true;
	}

	public string FormatSymbol(StaticString symbolName)
	{
		string symbol;
		this.TryFormatSymbol(symbolName, out symbol, true);
		return symbol;
	}

	public T GetGuiPanel<T>() where T : MonoBehaviour
	{
		return this.GetGuiPanel(typeof(T)) as T;
	}

	public void Show(Type panelType, params object[] parameters)
	{
		this.GetGuiPanel(panelType).Show(parameters);
	}

	public void Hide(Type panelType)
	{
		GuiPanel guiPanel;
		if (this.guiPanels.TryGetValue(panelType, out guiPanel))
		{
			guiPanel.Hide(false);
		}
	}

	private void FillControls(Component component, HashSet<Type> filling)
	{
		for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null)
				{
					continue;
				}
				// A list of controls is empty, as no layout is shipped.
				if (field.FieldType.IsArray && typeof(Component).IsAssignableFrom(field.FieldType.GetElementType()))
				{
					field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
					continue;
				}
				if (!typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)
				{
					continue;
				}
				// An element's own AgeTransform is the one of its game object.
				if (field.FieldType == typeof(AgeTransform) && field.Name == "AgeTransform")
				{
					field.SetValue(component, component.GetComponent<AgeTransform>() ?? component.gameObject.AddComponent<AgeTransform>());
					continue;
				}
				GameObject control = GuiManager.MakeControl(component, field.Name);
				// The prefab of a table's item (a "<Item>Prefab" field) holds the item's component; the
				// label prefab of a label layer panel ("<Item>LayerPanel") holds its label.
				string itemName = (field.Name == "LabelPrefab") ? component.GetType().Name.Replace("LayerPanel", string.Empty) : field.Name.Substring(0, Math.Max(0, field.Name.Length - "Prefab".Length));
				Type itemType = (field.FieldType == typeof(Transform) && field.Name.EndsWith("Prefab", StringComparison.Ordinal)) ? component.GetType().Assembly.GetType(itemName) : null;
				if (itemType != null && typeof(MonoBehaviour).IsAssignableFrom(itemType) && filling.Add(itemType))
				{
					this.FillControls(control.AddComponent(itemType), filling);
					filling.Remove(itemType);
				}
				Component value = control.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType) ?? control.AddComponent(field.FieldType);
				field.SetValue(component, value);
				Type companion;
				if (GuiManager.PrefabCompanions.TryGetValue(field.FieldType, out companion))
				{
					control.AddComponent(companion);
				}
				// A control of the game's own is a prefab of its own: its controls are filled too.
				if (value is MonoBehaviour && filling.Add(field.FieldType))
				{
					this.FillControls(value, filling);
					filling.Remove(field.FieldType);
				}
			}
		}
		this.ConnectCallbacks(component);
	}

	/// <summary>
	/// Makes a blank control of a prefab, a child of the component's game object.
	/// </summary>
	private static GameObject MakeControl(Component component, string name)
	{
		GameObject control = new GameObject(name);
		control.transform.parent = component.transform;
		control.AddComponent<AgeTransform>();
		control.AddComponent<AgeTooltip>();
		return control;
	}

	/// <summary>
	/// Points the controls of a prefab at the callbacks that its layout names (Gui/Layouts.xml).
	/// The control is the prefab's field of that name, or else its child of that name (a control
	/// that no field holds); on an element that is no control, its click is the button on it and
	/// its pointer the hover area on it. As the callback's Event says (a button's Activate and a
	/// toggle's Switch by default; DoubleClick; a hover area's Hover, MouseEnter or MouseLeave; a
	/// text field's Validate, KeyDown or FocusLost), the control sends the method to the prefab's
	/// game object, or to the panel that Target names (one that holds the prefab in the game, made
	/// before it).
	/// </summary>
	private void ConnectCallbacks(Component component)
	{
		foreach (XmlElement callback in this.callbacks.Where((XmlElement element) => element.GetAttribute("Prefab") == component.GetType().Name))
		{
			string name = callback.GetAttribute("Control");
			FieldInfo field = component.GetType().GetField(name);
			Component value = (field == null) ? null : (field.GetValue(component) as Component);
			GameObject gameObject = (value == null) ? GuiManager.MakeControl(component, name) : value.gameObject;
			string kind = callback.HasAttribute("Event") ? callback.GetAttribute("Event") : ((value is AgeControlToggle) ? "Switch" : "Activate");
			Type controlType = (value is AgeControlTextField) ? typeof(AgeControlTextField) : ((kind == "Switch") ? typeof(AgeControlToggle) : ((kind == "Activate" || kind == "DoubleClick") ? typeof(AgeControlButton) : typeof(AgeControlHoverArea)));
			Component control = gameObject.GetComponents<Component>().FirstOrDefault(controlType.IsInstanceOfType) ?? gameObject.AddComponent(controlType);
			GameObject target = component.gameObject;
			if (callback.HasAttribute("Target"))
			{
				GuiPanel holder = UnityEngine.Object.FindObjectsOfType<GuiPanel>().FirstOrDefault((GuiPanel panel) => panel.GetType().Name == callback.GetAttribute("Target"));
				target = (holder == null) ? null : holder.gameObject;
			}
			controlType.GetProperty("On" + kind + "Object").SetValue(control, target);
			controlType.GetProperty("On" + kind + "Method").SetValue(control, callback.GetAttribute("Method"));
		}
	}

	private GuiPanel GetGuiPanel(Type panelType)
	{
		GuiPanel guiPanel;
		if (!this.guiPanels.TryGetValue(panelType, out guiPanel))
		{
			guiPanel = this.MakePanel(panelType, base.transform, null);
			this.guiPanels.Add(panelType, guiPanel);
		}
		return guiPanel;
	}

	/// <summary>
	/// Shows a tooltip of a class with its content and data, as a world cursor asks for the tile
	/// it points at; the delay and anchor are the drawing's.
	/// </summary>
	public void ShowTooltip(string tooltipClass, string content, object context, float delay, bool keepAnchor)
	{
		foreach (GuiPanelFeature feature in this.GetTooltipFeatures(tooltipClass))
		{
			feature.Show(content, context);
		}
	}

	/// <summary>
	/// Makes a panel as its prefab would, under the parent; a tooltip feature reads its element.
	/// </summary>
	private GuiPanel MakePanel(Type panelType, Transform parent, XmlElement featureDescription)
	{
		GameObject gameObject = new GameObject(panelType.Name);
		gameObject.transform.parent = parent;
		gameObject.AddComponent<AgeTransform>().Visible = false;
		GuiPanel guiPanel = (GuiPanel)gameObject.AddComponent(panelType);
		this.FillControls(guiPanel, new HashSet<Type> { panelType });
		this.LayOutTables(guiPanel);
		if (guiPanel is GuiPanelFeature)
		{
			((GuiPanelFeature)guiPanel).FeatureDescription = featureDescription;
		}
		guiPanel.StartCoroutine(guiPanel.Load(this));
		IGameService gameService = Services.GetService<IGameService>();
		if (gameService != null && gameService.Game != null)
		{
			guiPanel.StartCoroutine(guiPanel.LoadGame(gameService.Game));
		}
		return guiPanel;
	}

	/// <summary>
	/// Lays out the rows that the panel's prefab holds in its tables (Gui/Layouts.xml): each row a
	/// child of the table, with its controls.
	/// </summary>
	private void LayOutTables(GuiPanel guiPanel)
	{
		GameObject blank = new GameObject("Blank");
		blank.AddComponent<AgeTransform>();
		blank.AddComponent<AgeTooltip>();
		foreach (XmlElement table in this.tables.Where((XmlElement element) => element.GetAttribute("Panel") == guiPanel.GetType().Name))
		{
			AgeTransform tableTransform = (AgeTransform)guiPanel.GetType().GetField(table.GetAttribute("Name")).GetValue(guiPanel);
			for (int index = 0; index < int.Parse(table.GetAttribute("Rows")); index++)
			{
				AgeTransform row = tableTransform.InstanciateChild(blank.transform, "Row" + index);
				foreach (XmlElement control in table.GetElementsByTagName("Control"))
				{
					row.InstanciateChild(blank.transform, control.GetAttribute("Name")).gameObject.AddComponent(typeof(AgeTransform).Assembly.GetType(control.GetAttribute("Type")));
				}
			}
		}
		UnityEngine.Object.Destroy(blank);
	}

	/// <summary>
	/// Gives the features of a tooltip class, made the first time; a class that Tooltips.xml does
	/// not describe has none.
	/// </summary>
	private GuiPanelFeature[] GetTooltipFeatures(StaticString tooltipClass)
	{
		GuiPanelFeature[] features;
		if (!this.tooltipFeatures.TryGetValue(tooltipClass, out features))
		{
			if (this.featureTypes == null)
			{
				this.featureTypes = new Dictionary<StaticString, Type>();
				foreach (Type type in typeof(GuiPanelFeature).Assembly.GetTypes().Where((Type type) => typeof(GuiPanelFeature).IsAssignableFrom(type) && !type.IsAbstract))
				{
					GameObject probe = new GameObject(type.Name);
					this.featureTypes[((GuiPanelFeature)probe.AddComponent(type)).InternalName] = type;
					UnityEngine.Object.Destroy(probe);
				}
			}
			XmlElement description;
			List<GuiPanelFeature> made = new List<GuiPanelFeature>();
			if (this.tooltipClasses.TryGetValue(tooltipClass, out description))
			{
				GameObject tooltip = new GameObject("Tooltip" + tooltipClass);
				tooltip.transform.parent = base.transform;
				foreach (XmlElement feature in description.GetElementsByTagName("Feature"))
				{
					Type featureType;
					if (this.featureTypes.TryGetValue(feature.GetAttribute("Name"), out featureType))
					{
						made.Add((GuiPanelFeature)this.MakePanel(featureType, tooltip.transform, feature));
					}
					else
					{
						Diagnostics.LogWarning("The tooltip class '{0}' names an unknown feature '{1}'.", tooltipClass, feature.GetAttribute("Name"));
					}
				}
			}
			features = made.ToArray();
			this.tooltipFeatures.Add(tooltipClass, features);
		}
		return features;
	}

	/// <summary>
	/// Shows the tooltip of the element under the mouse when that element changes: the features
	/// of the previous tooltip are hidden, those of the new one's class are shown with its content
	/// and data.
	/// </summary>
	private void Update()
	{
		AgeTransform overrolled = AgeManager.Instance.OverrolledTransform;
		AgeTooltip tooltip = (overrolled == null) ? null : overrolled.AgeTooltip;
		if (tooltip == this.shownTooltip)
		{
			return;
		}
		if (this.shownTooltip != null)
		{
			foreach (GuiPanelFeature feature in this.GetTooltipFeatures(this.shownTooltip.Class ?? string.Empty))
			{
				feature.Hide(true);
			}
		}
		this.shownTooltip = tooltip;
		if (tooltip != null)
		{
			foreach (GuiPanelFeature feature in this.GetTooltipFeatures(tooltip.Class ?? string.Empty))
			{
				feature.Show(tooltip.Content, tooltip.ClientData);
			}
		}
	}

	/// <summary>
	/// The panels are unloaded when the application quits, before the scene is destroyed: a panel
	/// that hides as it unloads still has its controls.
	/// </summary>
	private void OnApplicationQuit()
	{
		foreach (GuiPanel guiPanel in this.guiPanels.Values.Concat(this.tooltipFeatures.Values.SelectMany((GuiPanelFeature[] features) => features)))
		{
			guiPanel.Unload();
		}
		this.guiPanels.Clear();
		this.tooltipFeatures.Clear();
	}
}
