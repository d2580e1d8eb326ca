/*
 * Base for game stages: each stage owns lists of updatable, drawable and text items and updates
 * every updatable each frame. Keyboard events come from an InputHelper that the constructor puts
 * into the updatable list, so the key pressed during a frame is captured while Update runs its
 * loop. Exit, stage transitions, save, load, new game and audio are static events shared by all
 * stages. The game subscribes once, and any stage raises them through the protected and public
 * helper methods.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GameBase.Interfaces;
using GameBase.Helpers;

namespace GameBase
{
    public abstract class StageBase : IReceiveInput, IUpdatable, IDisposable
    {
        #region Delegates
        public delegate void ExitGameHandler();
        #endregion

        #region Eventos
        /// <summary>
        /// Static, so a handler subscribed here serves every stage instance and subclass at once.
        /// </summary>
        protected static event ExitGameHandler exit;

        protected static event StageTransactionHandler stageTransaction;

        protected static event System.EventHandler save;

        protected static event System.EventHandler load;

        protected static event System.EventHandler newGame;

        protected static event PlayMusicHandler playMusic;

        protected static event PlayFxHandler playFx;

        protected static event ChangeVolumeHandler changeVolume;
        #endregion

        #region Atributos
        private InputHelper input;

        /// <summary>
        /// Key pressed during the current frame. It is null after Update resets it, until the input
        /// helper reports a key event.
        /// </summary>
        Keys[] keys;
        #endregion

        #region Propriedades
        /// <summary>
        /// Set only through Stop and Play.
        /// </summary>
        public bool IsStopped
        {
            get; private set;
        }

        public bool HasKeyboard { get; private set; }

        public List<IUpdatable> Updatables { get; set; }

        public List<IDrawableItem> Drawables { get; protected set; }

        public List<IDrawableText> DrawablesText { get; protected set; }

        public int ActualTypingChar { get; set; }

        public int TimeWhileTyping { get; set; }

        public int TimeToWait { get; set; }
        #endregion

        #region Delegates
        /// <summary>
        /// The first handler is stored as it is, and later ones are combined with it.
        /// Remove is skipped while nothing is subscribed.
        /// </summary>
        public static event ExitGameHandler Exit
        {
            add
            {
                if (exit == null)
                    exit = value;
                else
                    StageBase.exit += value;
            }
            remove
            {
                if (exit != null)
                    StageBase.exit -= value;
            }
        }

        public static event StageTransactionHandler StageTransaction
        {
            add
            {
                if (stageTransaction == null)
                    stageTransaction = value;
                else
                    StageBase.stageTransaction += value;
            }
            remove
            {
                if (stageTransaction != null)
                    StageBase.stageTransaction -= value;
            }
        }

        public static event EventHandler Save
        {
            add
            {
                if (save == null)
                    save = value;
                else
                    StageBase.save += value;
            }
            remove
            {
                if (save != null)
                    StageBase.save -= value;
            }
        }

        public static event EventHandler Load
        {
            add
            {
                if (load == null)
                    load = value;
                else
                    StageBase.load += value;
            }
            remove
            {
                if (load != null)
                    StageBase.load -= value;
            }
        }

        public static event EventHandler NewGame
        {
            add
            {
                if (newGame == null)
                    newGame = value;
                else
                    StageBase.newGame += value;
            }
            remove
            {
                if (newGame != null)
                    StageBase.newGame -= value;
            }
        }

        public static event PlayMusicHandler PlayMusicEvent
        {
            add
            {
                if (playMusic == null)
                    playMusic = value;
                else
                    StageBase.playMusic += value;
            }
            remove
            {
                if (playMusic != null)
                    StageBase.playMusic -= value;
            }
        }

        public static event PlayFxHandler PlayFxEvent
        {
            add
            {
                if (playFx == null)
                    playFx = value;
                else
                    StageBase.playFx += value;
            }
            remove
            {
                if(playFx != null)
                    StageBase.playFx -= value;
            }
        }

        public static event ChangeVolumeHandler ChangeVolumeEvent
        {
            add
            {
                if (changeVolume == null)
                    changeVolume = value;
                else
                    StageBase.changeVolume += value;
            }
            remove
            {
                if (changeVolume != null)
                    StageBase.changeVolume -= value;
            }
        }
        #endregion

        #region Controle da Classe
        /// <summary>
        /// Keyboard use is enabled by default. The input helper is added to Updatables before any
        /// subclass items, so it runs first in each Update loop.
        /// </summary>
        public StageBase()
        {
            Updatables = new List<IUpdatable>();
            Drawables = new List<IDrawableItem>();
            DrawablesText = new List<IDrawableText>();

            PlayKeyboard();
            input = new InputHelper();
            input.KeyStateChanged += new KeyStateChangedHandler(InputHelper_KeyStateChanged);
            this.Updatables.Add(input);
            
        }

        ~StageBase()
        {

        }
        #endregion

        void InputHelper_KeyStateChanged(object sender, KeyStateChangedArgs e)
        {
            // Each event replaces the array, so only the most recent event in a frame counts. For
            // a state other than pressed, the single slot keeps its default value, Keys.None.
            keys = new Microsoft.Xna.Framework.Input.Keys[1];

            if (e.Key.State == GameBase.Helpers.State.keyPressed)
            {
                keys[0] = e.Key.Key;
            }
        }

        /// <summary>
        /// Expects a handler on Exit. Raising it calls the static field directly, with no null
        /// check.
        /// </summary>
        protected void ExitGame()
        {
            StageBase.exit();
        }

        /// <summary>
        /// The fade flag defaults to true and is passed to subscribers unchanged. Like the other
        /// raisers below, it expects a subscriber.
        /// </summary>
        public void RaiseStageTransaction(object sender, StageTransactionArgs e, bool needsFadeIn = true)
        {
            StageBase.stageTransaction(sender, e, needsFadeIn);
        }

        public void SaveStage()
        {
            StageBase.save(this, new EventArgs());
        }

        public void NewGameStart()
        {
            StageBase.newGame(this, new EventArgs());
        }

        public void LoadGame()
        {
            StageBase.load(this, new EventArgs());
        }

        /// <summary>
        /// Defaults are a volume of 0 and looping on. Subscribers decide what these values mean.
        /// </summary>
        protected static void PlayMusic(string fileName, int volume = 0, bool needsLoop = true)
        {
            StageBase.playMusic(fileName, volume, needsLoop);
        }

        protected static void PlayFx(string fileName, int volume = 0)
        {
            StageBase.playFx(fileName, volume);
        }

        protected static void ChangeVolume(string fileName, int volume = 0)
        {
            StageBase.changeVolume(fileName, volume);
        }

        public void Stop()
        {
            this.IsStopped = true;
        }

        public void Play()
        {
            this.IsStopped = false;
        }

        public void StopKeyboard()
        {
            this.HasKeyboard = false;
        }

        public void PlayKeyboard()
        {
            this.HasKeyboard = true;
        }

        /// <summary>
        /// Returns true only for a key reported as pressed since the last Update reset. For
        /// example, if Enter is pressed and its event fires inside base.Update, a check for Enter
        /// made after base.Update returns true for that frame only.
        /// </summary>
        protected bool IsKeyPressed(Keys keyToCheck)
        {
            if (keys != null)
            {
                foreach (Keys inputKey in keys)
                {
                    if (inputKey == keyToCheck)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the live keyboard state instead of captured events. It stays true every frame for
        /// as long as the key is held down.
        /// </summary>
        protected bool IsKeyPressedContinuous(Keys keyToCheck)
        {
            return Keyboard.GetState().IsKeyDown(keyToCheck);
        }

        /// <summary>
        /// Forwards keys to the input helper instead of reading the keyboard here.
        /// </summary>
        public void SendInput(Microsoft.Xna.Framework.Input.Keys[] keys)
        {
            this.input.SendInput(keys);
        }

        public virtual void Update(GameTime gameTime)
        {
            // Cleared before the loop so a key from the previous frame is not seen again. The
            // input helper refills it while it is updated inside the loop.
            keys = null;

            foreach (GameBase.Interfaces.IUpdatable updatable in this.Updatables)
            {
                updatable.Update(gameTime);
            }
        }

        /// <summary>
        /// Only the drawable lists are released. Updatables, including the input helper, stay
        /// referenced, and Drawables and DrawablesText read as null afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            this.Drawables = null;
            this.DrawablesText = null;
        }
    }
}
