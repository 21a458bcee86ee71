using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{

    private Text Thistext;

    private string StrTips;
    private GameObject TipsObj;
    // Start is called before the first frame update
    void Start()
    {
        // SetStr relies on these lookups, so it cannot be used before Start has run.
        Thistext = GameObject.Find("Image/Text").GetComponent<Text>();
        TipsObj = GameObject.Find("Image");

    }

    // Update is called once per frame
    void Update()
    {
        // Re-sorting every frame keeps the notice drawn above siblings added later.
        gameObject.transform.SetAsLastSibling();
    }

    public void SetStr(string str="Tips:大侠，请等下，还没做这个功能呢！") {
        StrTips = str;
        TipsObj.gameObject.SetActive(true);
        Thistext.text = StrTips;
        // Each call restarts the animation, even if one is already playing.
        TipsObj.GetComponent<Animation>().Play();


    }
}
