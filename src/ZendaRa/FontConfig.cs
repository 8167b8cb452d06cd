using UnityEngine;

namespace ZendaRa
{
    [System.Serializable]
    public class FontConfig
    {
        public Font defaultFont;

        /// <summary>
        /// The font of each FontType, indexed by its value.
        /// </summary>
        public Font[] fonts;
    }
}
