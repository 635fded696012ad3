/*
 * Panel feature named CategoryAction that leaves showing entirely to the base GuiPanelFeature and
 * only exposes an icon image and a text label.
 */
using System.Collections;
using Cyrotor;
using Cyrotor.Unity.Gui;
using Cyrotor.Unity.Localization;

public class PanelFeatureCategoryAction : GuiPanelFeature
{
	public override StaticString InternalName
	{
		get
		{
			return "CategoryAction"; 
		}
		protected set
		{
		}
	}

	protected override IEnumerator OnShow(params object[] parameters)
	{
		yield return base.OnShow(parameters);
	}

	public AgePrimitiveImage Icon;

	public AgePrimitiveLabel Text;
}
