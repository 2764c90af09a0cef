/*
 * Pairs an EffectUnit reference with a callback delegate field.
 */
using UnityEngine;


    internal class EffectData
    {
        public EffectData.EffectFinished effectFinishCallback;
        public EffectUnit effectUnit;
        /// <summary>
        /// The parameter defaults to null, so callers may invoke the callback with no argument.
        /// </summary>
        public delegate void EffectFinished(object data = null);

    }
