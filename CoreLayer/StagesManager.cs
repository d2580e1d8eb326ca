/*
 * Holds the current stage and a stack of earlier ones. In its static constructor it ties
 * StageBase's static events to GameManager and AudioManager, so any stage can ask for a
 * transition, save, load, new game, exit or sound by raising an event. The static constructor runs
 * before the first use of this class, which is why an empty Initialize is enough to set up the
 * wiring.
 */
using System;
using System.Collections.Generic;
using GameBase;
using Microsoft.Xna.Framework;
using ResourcesManager;
using Microsoft.DirectX.AudioVideoPlayback;

namespace CoreLayer
{
    public static class StagesManager
    {
        /// <summary>
        /// The stage updated every frame; it must be set before UpdateStage runs.
        /// </summary>
        public static StageBase Stage;
        /// <summary>
        /// Stages beneath the current one; popping it when empty throws InvalidOperationException.
        /// </summary>
        public static Stack<StageBase> Stages;

        static StagesManager()
        {
            Stages = new Stack<StageBase>();

            // The events are static, so these handlers are attached once and serve every stage
            // instance.
            StageBase.StageTransaction += new StageTransactionHandler(StageBase_StageTransaction);
            StageBase.Exit += new StageBase.ExitGameHandler(StageBase_Exit);
            StageBase.Save += new EventHandler(StageBase_Save);
            StageBase.NewGame += new EventHandler(StageBase_NewGame);
            StageBase.Load += new EventHandler(StageBase_Load);
            StageBase.PlayMusicEvent += new PlayMusicHandler(AudioManager.PlayMusic);
            StageBase.PlayFxEvent += new PlayFxHandler(AudioManager.PlayFX);
            StageBase.ChangeVolumeEvent += new ChangeVolumeHandler(AudioManager.ChangeVolume); 
        }

        public static void Initialize()
        {
        }

        public static void UpdateStage(GameTime gametime)
        {
            Stage.Update(gametime);
        }

        /// <summary>
        /// Unlike GameManager.Pop, this does not dispose the stage being left and does not wait for
        /// Update.
        /// </summary>
        private static void Push(StageBase stage,bool needsFadeIn)
        {
            Stages.Push(Stage);
            Stage = stage;
        }

        private static void Pop(bool needsFadeIn)
        {
            Stage = Stages.Pop();
        }

        private static void StageBase_Exit()
        {
            GameManager.Exit();
        }

        private static void StageBase_StageTransaction(object sender, StageTransactionArgs e,bool needsFadeIn)
        {
            // Next pushes the current stage; any other transition type falls through to Pop and
            // returns to the stage beneath.
            if (e.TransactionType == StageTransactionArgs.TransactionTo.Next)
                Push(e.Stage,needsFadeIn);
            else if (e.TransactionType == StageTransactionArgs.TransactionTo.NextWithoutPushThis)
            {
                // NextWithoutPushThis replaces the current stage without pushing it, so a Pop afterwards
                // returns to whatever was under the replaced stage.
                Stage = e.Stage;
            }
            else
                Pop(needsFadeIn);
        }
        /// <summary>
        /// These handlers only forward the request; stage switches asked for by NewGame and Load
        /// take effect on the next GameManager.Update.
        /// </summary>
        private static void StageBase_Save(object sender, EventArgs e)
        {
            GameManager.SaveGame();
        }
        public static void StageBase_NewGame(object sender, EventArgs e)
        {
            GameManager.NewGame();
        }
        public static void StageBase_Load(object sender, EventArgs e)
        {
           GameManager.LoadGame();
        }
    }
}
