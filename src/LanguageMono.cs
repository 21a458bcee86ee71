/*
 * Localises a UI panel in Start. It fills Text elements from LanguageSys by an id taken from their
 * names, and collapses some objects when the language flag is false. Version-only objects collapse
 * unless NetSys reports isBeVersion and WeChat is available. It also toggles paired state objects
 * according to the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageMono : MonoBehaviour
{
    public List<Text> texts;
    public List<GameObject> game;
    public List<GameObject> state;
    public List<GameObject> version;
    bool isChinese;
    // Start is called before the first frame update
    void Start()
    {
        isChinese = LanguageSys.CheckAndSetUserLanguageBool();

        for (int i = 0; i < texts.Count; i++)
        {
            int id;
            // The name check ignores case but Replace does not: "lgTxt12" yields id 12, while
            // "LGTXT12" fails to parse and is skipped.
            if (texts[i].name.IndexOf("lgTxt", System.StringComparison.OrdinalIgnoreCase) >= 0 &&
                int.TryParse(texts[i].name.Replace("lgTxt", ""), out id))
            {
                texts[i].text = LanguageSys.GetLanguage(id);
            }
        }

        for (int i = 0; i < game.Count; i++)
        {
            if (!isChinese)
            {
                // Collapses by zero scale and zero size rather than deactivating, so the object
                // stays active yet takes up no visible space.
                game[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                game[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }
        for (int i = 0; i < version.Count; i++)
        {
            if (!MonoSingleton<NetSys>.Instance.isBeVersion || !DKWeChatUtils.Available())
            {
                version[i].GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                version[i].GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            }
        }
        for (int i = 0; i < state.Count; i++)
        {
            // Entries form pairs. When isChinese is true, even indices show and odd ones hide, and
            // the reverse when false. For example, index 0 shows and index 1 hides when true.
            if ((i % 2 == 1) ^ (!isChinese))
            {
                state[i].SetActive(false);
            }
            else state[i].SetActive(true);
        }
    }
}
