/*
 * Defines an enum of three effect values, Repeat, Reverse and None, available to code in the
 * BelreRo namespace.
 */
using Microsoft.Xna.Framework.Graphics;
using BelreRo;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.IO.IsolatedStorage;

namespace BelreRo
{
    #region Enums

    public enum ModifyerEffects
    {
        Repeat,
        Reverse,
        None
    }

    #endregion
}
