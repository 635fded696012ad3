using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;
using Cyrotor.Unity.Gui;
using UnityEngine;

/// <summary>
/// The GUI service of the scene. It makes a panel the first time it is asked for, as the panel's
/// prefab would: a game object with the panel's component, whose control fields hold blank
/// controls of their declared types (a prefab transform named after a component holds that
/// component; no layout is shipped); then it loads the panel, with the
/// running game if there is one, shows and hides it, and unloads the panels at the end.
/// </summary>
public class GuiManager : Manager, IGuiService
{
	private readonly Dictionary<Type, GuiPanel> guiPanels = new Dictionary<Type, GuiPanel>();

	public IGuiPanelHelper GuiPanelHelper { get; private set; }

	/// <summary>
	/// Gets the parser of the simulation's effects: none is built yet.
	/// </summary>
	public IGuiSimulationParser GuiSimulationParser
	{
		get
		{
			return null;
		}
	}

	public override IEnumerator BindServices()
	{
		yield return base.BindServices();
		this.GuiPanelHelper = new GuiPanelHelper();
		Services.AddService<IGuiService>(this);
		Services.AddService<Cyrotor.Unity.Gui.IGuiService>(this);
	}

	/// <summary>
	/// The cursors' art is missing, so the cursor never changes.
	/// </summary>
	public bool ChangeMouseCursor(StaticString cursorName)
	{
		return false;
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

	private static void FillControls(Component component, HashSet<Type> filling)
	{
		for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || !typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract || field.GetValue(component) != null)
				{
					continue;
				}
				GameObject control = new GameObject(field.Name);
				control.transform.parent = component.transform;
				control.AddComponent<AgeTransform>();
				control.AddComponent<AgeTooltip>();
				Component value = control.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType) ?? control.AddComponent(field.FieldType);
				field.SetValue(component, value);
				// A prefab transform named after a component of the game's own holds that component.
				Type prefabType = (field.FieldType == typeof(Transform) && field.Name.EndsWith("Prefab", StringComparison.Ordinal)) ? typeof(GuiManager).Assembly.GetType(field.Name.Substring(0, field.Name.Length - "Prefab".Length)) : null;
				if (prefabType != null && typeof(MonoBehaviour).IsAssignableFrom(prefabType))
				{
					value = control.AddComponent(prefabType);
				}
				// A control of the game's own is a prefab of its own: its controls are filled too.
				if (value is MonoBehaviour && filling.Add(value.GetType()))
				{
					GuiManager.FillControls(value, filling);
					filling.Remove(value.GetType());
				}
			}
		}
	}

	private GuiPanel GetGuiPanel(Type panelType)
	{
		GuiPanel guiPanel;
		if (!this.guiPanels.TryGetValue(panelType, out guiPanel))
		{
			GameObject gameObject = new GameObject(panelType.Name);
			gameObject.transform.parent = base.transform;
			gameObject.AddComponent<AgeTransform>().Visible = false;
			guiPanel = (GuiPanel)gameObject.AddComponent(panelType);
			GuiManager.FillControls(guiPanel, new HashSet<Type> { panelType });
			this.guiPanels.Add(panelType, guiPanel);
			guiPanel.StartCoroutine(guiPanel.Load(this));
			IGameService gameService = Services.GetService<IGameService>();
			if (gameService != null && gameService.Game != null)
			{
				guiPanel.StartCoroutine(guiPanel.LoadGame(gameService.Game));
			}
		}
		return guiPanel;
	}

	private void OnDestroy()
	{
		foreach (GuiPanel guiPanel in this.guiPanels.Values)
		{
			guiPanel.Unload();
		}
		this.guiPanels.Clear();
	}
}
