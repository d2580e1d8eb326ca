/*
 * Starts, saves and loads the game by changing the current stage in StagesManager. A change does
 * not happen at once: NewGame and LoadGame build the next stage in stage and set isPushing, and
 * the next Update pushes the current stage onto StagesManager.Stages and installs the new one. A
 * save holds only the full type name of the current stage, so a load builds that stage fresh
 * through its parameterless constructor.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using GameBase;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using GameBase.Interfaces;
using Core.Stages;

namespace CoreLayer
{
    public static class GameManager
    {
        /// <summary>
        /// Set by the host; while it is null, Exit does nothing.
        /// </summary>
        public static Game GameInstance{get;set;}

        /// <summary>
        /// The stage waiting for Push to install it.
        /// </summary>
        private static StageBase stage;

        /// <summary>
        /// Set by requests and cleared by Push or Pop, so a switch happens during Update and not
        /// inside the event that asked for it.
        /// </summary>
        private static bool isPushing, isPopping;
        public static void Update(GameTime gameTime)
        {
            if (isPushing)
                Push();
            if (isPopping)
                Pop();
        }

        // Game engine stuffs

        // gestiti dalle principali stage

        public static void NewGame()
        {
            StagesManager.Stage.Stop();
            stage = new LevelOne();
            isPushing = true;
        }

        public static void SaveGame()
        {
            File.WriteAllText("Save.txt", StagesManager.Stage.GetType().FullName);
        }

        public static void LoadGame()
        {
            // Fails if Save.txt is missing or if the type cannot be resolved or has no public
            // parameterless constructor.
            stage = (StageBase)Activator.CreateInstance(Type.GetType(File.ReadAllText("Save.txt")));
            StagesManager.Stage.Stop();
            // Push makes the saved stage, created afresh above, the current one.
            isPushing = true;
        }



        public static void Exit()
        {
            if(GameInstance != null)
            GameInstance.Exit();
        }

        //Core game

        private static void Push()
        {
            // The old stage is kept on the stack, not disposed, so a later Pop can return to it.
            StagesManager.Stages.Push(StagesManager.Stage);
            StagesManager.Stage = stage;
            isPushing = false;
        }

        private static void Pop()
        {
            // The stage being left is disposed before the one beneath it is restored.
            StagesManager.Stage.Dispose();
            StagesManager.Stage = StagesManager.Stages.Pop();
            isPopping = false;
        }
    }
}
