using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh stand-in world and a fresh save folder for each test.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(DataDir);
            Player.ResourcesFolder = GameTables.FindResourcesFolder();
            Player.Reset(DataDir);
            GameTables.Register();
        }

        /// <summary>Creates the root object as the engine would and runs frames; a new save folder's age gate is skipped, as a user would.</summary>
        protected static void StartGame(int frames = 5)
        {
            StartAtAgeGate(frames);
            var gate = UnityEngine.Object.FindObjectOfType<GameAgeGateManagerView>();
            if (gate == null) return;
            Player.Click(gate.transform.Find("age_skip").gameObject);
            Player.Step(15);
        }

        /// <summary>Creates the root object as the engine would and runs frames: a new save folder starts at the age gate.</summary>
        protected static void StartAtAgeGate(int frames = 5)
        {
            new GameObject("TallenorRoot").AddComponent<TallenorRoot>();
            Player.Step(frames);
        }

        /// <summary>Quits and starts the app again over the same save folder.</summary>
        protected void Restart()
        {
            Player.Reset(DataDir);
            GameTables.Register();
            StartGame();
        }

        protected static T Get<T>() => TallenorRoot.GetInstance<T>();

        public void Dispose()
        {
            Player.Reset(DataDir);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
