/*
 * A ScriptableObject holding the font configuration; Init publishes it as the static Instance for
 * other code to read.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The framework's data asset.
    /// </summary>
    public class ZendaRaData : ScriptableObject
    {
        public static ZendaRaData Instance;

        public FontConfig fontConfig;

        public void Init()
        {
            Instance = this;
        }
    }
}
