using System.Collections;
using System.Collections.Generic;
using Cyrotor.Unity.Framework;

/// <summary>
/// The decal manager service of a world view technique: it lends the decals the clippers that
/// project them on their world patch, and keeps those given back for the next decal.
/// </summary>
public class DecalManager : WorldViewTechniqueAncillary, IDecalManagerService
{
	private readonly Stack<IDecalClipper> clippers = new Stack<IDecalClipper>();

	public override IEnumerator BindServices(IServiceContainer serviceContainer)
	{
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<IDecalManagerService>(this);
	}

	public IDecalClipper GetOrCreateIDecalClipper()
	{
		return (this.clippers.Count > 0) ? this.clippers.Pop() : new DecalClipper();
	}

	public void ReleaseClipper(IDecalClipper decalClipper)
	{
		this.clippers.Push(decalClipper);
	}

	public override void Unload()
	{
		base.Unload();
		while (this.clippers.Count > 0)
		{
			this.clippers.Pop().Unload();
		}
	}
}
