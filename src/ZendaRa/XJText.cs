/*
 * Localises a UI Text. On Start, or on the first SetValue, it loads the string for textKey and
 * applies the font, colour and scale of the first languageToFontArray entry matching the current
 * language, falling back to the configured default font. isInit limits that setup to one
 * successful run, so later Reset and SetValue calls only reload the string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ZendaRa
{
    /// <summary>
    /// One language's font choice; scalefactor multiplies a unit local scale.
    /// </summary>
    [System.Serializable]
    public class LanguageToFont
    {
        public LanguageType languageType;
        public FontType fontType;
        public Color fontColor;
        public bool useDefaultFontColor;
        public float scalefactor = 1;
    }

    public class XJText : MonoBehaviour
    {
        public int textKey;

        public List<LanguageToFont> languageToFontArray = new List<LanguageToFont>();

        Color fontColor;

        Text text;

        bool isInit;

        void Start()
        {
            Init();
        }

        void Init()
        {
            if (isInit)
                return;

            text = GetComponent<Text>();

            LanguageType currentLanguageType = LTLocalization.LanguageType;

            Font targetFont = null;

            // White unless the matching entry supplies a colour, so useDefaultFontColor gives
            // white rather than the colour set on the Text.
            fontColor = Color.white;

            // The int key is turned into a string for the lookup.
            text.text = LTLocalization.GetText(textKey + string.Empty);

            for (int i = 0; i < languageToFontArray.Count; i++)
            {
                if (currentLanguageType == languageToFontArray[i].languageType)
                {
                    targetFont = Singleton<UIManager>.Instance.GetFont(languageToFontArray[i].fontType);

                    if (languageToFontArray[i].useDefaultFontColor == false)
                    {
                        fontColor = languageToFontArray[i].fontColor;
                    }

                    // Scale becomes exactly scalefactor, discarding any scale set on the object.
                    transform.localScale = Vector3.one;
                    transform.localScale = transform.localScale * languageToFontArray[i].scalefactor;
                    break;
                }
            }

            // if do not have any configuration match key, then set as the default font.
            if (targetFont == null && null != ZendaRaData.Instance)
            {
                targetFont = ZendaRaData.Instance.fontConfig.defaultFont;

                // Returning here leaves isInit false, so the next call runs the whole setup again.
                if (targetFont == null)
                {
                    Debug.LogError("Default font not set!");
                    return;
                }
            }

            text.font = targetFont;
            text.color = fontColor;

            isInit = true;
        }

        /// <summary>
        /// Unity also calls a parameterless Reset in the editor when the component is added or
        /// reset.
        /// </summary>
        public void Reset()
        {
            SetValue();
        }

        public void Reset(int key)
        {
            if (key != textKey)
            {
                textKey = key;
            }
            SetValue();
        }

        /// <summary>
        /// Runs setup first if it has not yet succeeded, then reloads the string, so it can be
        /// called before Start.
        /// </summary>
        public void SetValue()
        {
            Init();
            text.text = LTLocalization.GetText(textKey + string.Empty);
        }
    }

}
