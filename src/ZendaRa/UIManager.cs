using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Knows the views and the fonts of the UI.
    /// </summary>
    public class UIManager
    {
        private const string VIEW_PATH = "View/";

        private readonly Dictionary<string, UIType> uiTypeDictionary = new Dictionary<string, UIType>();

        /// <summary>
        /// The UIType of the view of that name, the same object for each call.
        /// </summary>
        public UIType GetUIType(string name)
        {
            UIType uiType;
            if (!uiTypeDictionary.TryGetValue(name, out uiType))
            {
                uiType = new UIType(VIEW_PATH + name);
                uiTypeDictionary.Add(name, uiType);
            }
            return uiType;
        }

        /// <summary>
        /// The font configured for the type, or null when none is.
        /// </summary>
        public Font GetFont(FontType fontType)
        {
            Font[] fonts = ZendaRaData.Instance.fontConfig.fonts;
            return (int)fontType < fonts.Length ? fonts[(int)fontType] : null;
        }
    }
}
