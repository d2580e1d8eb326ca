/*
 * Passes a non-empty key array to the current stage, but only when that stage implements
 * IReceiveInput and its HasKeyboard is true.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using GameBase.Interfaces;

namespace CoreLayer
{
    public static class InputManager
    {
        public static void SendInput(Keys[] keys)
        {
            if ((keys.Count() == 0))
                return;

            IReceiveInput receiver = StagesManager.Stage as IReceiveInput;
            if (receiver != null && StagesManager.Stage.HasKeyboard)
            {
                receiver.SendInput(keys);
            }
        }
    }
}
