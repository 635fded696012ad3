using System.Collections;
using System.Collections.Generic;
using Cyrotor;
using Cyrotor.Unity.Framework;
using Cyrotor.Unity.Game;

/// <summary>
/// A way for the world view to show the world: it holds the view's services (the entity factory,
/// mapping and culling services, and those its ancillaries register), the world controller, and
/// the ancillaries that are components of its game object. Loading waits for the launched game
/// (the active player's), binds the ancillaries' services and starts their loading (each at its
/// own pace: one may wait for a game service), then has the world controller show the game's
/// entities. Once loaded, it runs the culling of the world's entities at each frame.
/// </summary>
public class WorldViewTechnique : Behaviour
{
	private readonly ServiceContainer serviceContainer = new ServiceContainer();

	private readonly List<WorldViewTechniqueAncillary> ancillaries = new List<WorldViewTechniqueAncillary>();

	public WorldView WorldView { get; private set; }

	public WorldController WorldController { get; private set; }

	public bool IsLoaded { get; private set; }

	/// <summary>
	/// Gets the technique's services.
	/// </summary>
	public Cyrotor.Unity.Framework.IServiceProvider Services
	{
		get
		{
			return this.serviceContainer;
		}
	}

	public T GetService<T>() where T : class
	{
		return this.serviceContainer.GetService<T>();
	}

	public virtual IEnumerator Load(WorldView worldView)
	{
		this.WorldView = worldView;
		Game game = null;
		while (game == null)
		{
			IGameService gameService = Cyrotor.Unity.Framework.Services.GetService<IGameService>();
			game = (gameService == null) ? null : (gameService.Game as Game);
			IPlayerControllerRepositoryService playerControllerRepositoryService = (game == null) ? null : game.Services.GetService<IPlayerControllerRepositoryService>();
			if (playerControllerRepositoryService == null || playerControllerRepositoryService.ActivePlayerController == null)
			{
				game = null;
				yield return null;
			}
		}
		this.serviceContainer.AddService<IWorldEntityFactoryService>(new WorldEntityFactoryService());
		this.serviceContainer.AddService<IWorldEntityMappingService>(new WorldEntityMappingService());
		this.serviceContainer.AddService<IWorldEntityCullingService>(new WorldEntityCullingService());
		this.WorldController = base.gameObject.AddComponent<WorldController>();
		this.WorldController.Initialize(game.World);
		this.ancillaries.AddRange(base.gameObject.GetComponents<WorldViewTechniqueAncillary>());
		foreach (WorldViewTechniqueAncillary ancillary in this.ancillaries)
		{
			ancillary.WorldViewTechnique = this;
			yield return ancillary.BindServices(this.serviceContainer);
		}
		foreach (WorldViewTechniqueAncillary ancillary in this.ancillaries)
		{
			ancillary.StartCoroutine(ancillary.Load(), this.Ancillary_Load_ExceptionHandler);
		}
		yield return this.WorldController.Load(this, game);
		this.IsLoaded = true;
		Diagnostics.Log("[View] The world view technique '{0}' is loaded.", base.name);
	}

	protected virtual void LateUpdate()
	{
		if (this.IsLoaded)
		{
			this.GetService<IWorldEntityCullingService>().Cull();
		}
	}

	private void Ancillary_Load_ExceptionHandler(object sender, CoroutineExceptionEventArgs e)
	{
		Diagnostics.LogError("A world view technique ancillary could not be loaded: {0}", e.Exception.ToString());
	}

	public virtual void Unload()
	{
		if (this.WorldController != null)
		{
			this.WorldController.Unload();
		}
		foreach (WorldViewTechniqueAncillary ancillary in this.ancillaries)
		{
			ancillary.Unload();
		}
		this.ancillaries.Clear();
		this.IsLoaded = false;
	}
}
