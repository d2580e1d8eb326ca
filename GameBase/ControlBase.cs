/*
 * Abstract base for input-driven controls that tracks focus, enabled state and selection, and
 * raises Selected when the control becomes selected. Subclasses receive keys through HandleInput
 * and advance per frame through Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace GameBase
{
    public abstract class ControlBase : Interfaces.IUpdatable
    {
        #region Atributos

        #endregion

        #region Propriedades
        public bool HasFocus { get; set; }

        public bool Enabled { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The event fires on every assignment of true, even if the control was already
                // selected; assigning false raises nothing.
                isSelected = value;
                if ((isSelected) && (this.Selected != null))
                {
                    this.Selected(this, new EventArgs());
                }
            }
        }

        public event EventHandler Selected;
        #endregion

        #region Construtores
        public ControlBase()
        {
            // Controls start enabled, while HasFocus and IsSelected start false.
            this.Enabled = true;
        } 
        #endregion

        #region Metodos
        public abstract void HandleInput(Microsoft.Xna.Framework.Input.Keys[] keys);

        public abstract void Update(Microsoft.Xna.Framework.GameTime gametime);

        /// <summary>
        /// Lets subclasses raise Selected with their own arguments, without changing isSelected.
        /// </summary>
        protected virtual void OnSelected(EventArgs e)
        {
            if (this.Selected != null)
                this.Selected(this, e);
        }
        #endregion
    }
}
