using System.Collections;
using System.Xml;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// A part of a tooltip. The tooltip service makes the features that a tooltip class lists, each
/// reading its element of that class (FeatureDescription), and shows them with the tooltip's
/// content and its data: the feature fills its labels from the data, its context.
/// </summary>
public class GuiPanelFeature : GuiPanel
{
	protected object context;

	protected string content;

	private XmlElement featureDescription;

	/// <summary>
	/// Gets the name that the tooltip classes give the feature: its type's name without
	/// "PanelFeature", unless the feature names itself.
	/// </summary>
	public virtual StaticString InternalName
	{
		get
		{
			return base.GetType().Name.Replace("PanelFeature", string.Empty);
		}
		protected set
		{
		}
	}

	/// <summary>
	/// Gets or sets the feature's element in its tooltip class; the feature reads it when it is set.
	/// </summary>
	public XmlElement FeatureDescription
	{
		get
		{
			return this.featureDescription;
		}
		set
		{
			this.featureDescription = value;
			if (value != null)
			{
				this.DeserializeFeatureDescription(value);
			}
		}
	}

	public IGameService GameService
	{
		get
		{
			return Services.GetService<IGameService>();
		}
	}

	/// <summary>
	/// Shows the feature: the parameters are the tooltip's content and its data.
	/// </summary>
	public override void Show(params object[] parameters)
	{
		this.content = (parameters.Length > 0) ? (parameters[0] as string) : null;
		this.context = (parameters.Length > 1) ? parameters[1] : null;
		base.Show(parameters);
	}

	/// <summary>
	/// Reads the elements inside the feature's element, each in turn.
	/// </summary>
	protected virtual void DeserializeFeatureDescription(XmlElement featureDescription)
	{
		foreach (XmlNode node in featureDescription.ChildNodes)
		{
			if (node is XmlElement)
			{
				this.DeserializeFeatureDescription((XmlElement)node);
			}
		}
	}

	protected void Enable()
	{
		base.AgeTransform.Enable = true;
	}

	/// <summary>
	/// Each show sets the feature visible again, before the feature hides what it has nothing for.
	/// </summary>
	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
		base.AgeTransform.Visible = true;
	}
}
