// The engine's state is global to the process: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    using System;

    using Cyrotor.Unity.Framework;
    using Cyrotor.Unity.Runtime;

    using UnityPlayer;

    using Xunit;

    /// <summary>
    /// The player's first scene, loaded once and run until the runtime reaches the lobby.
    /// </summary>
    public sealed class SceneFixture : IDisposable
    {
        public SceneFixture()
        {
            Player.LoadFirstScene();
            for (int frame = 0; frame < 300 && !(this.CurrentRuntimeState is RuntimeState_Lobby); frame++)
            {
                Player.RunFrame();
            }
        }

        public FiniteState CurrentRuntimeState
        {
            get
            {
                IRuntimeService runtimeService = Services.GetService<IRuntimeService>();
                return runtimeService == null ? null : runtimeService.Runtime.FiniteStateMachine.CurrentState;
            }
        }

        public void Dispose()
        {
            Player.Quit();
        }
    }

    [CollectionDefinition("Scene")]
    public sealed class SceneCollection : ICollectionFixture<SceneFixture>
    {
    }
}
