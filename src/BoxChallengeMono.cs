/*
 * Challenge map button whose GameObject name is its level number. A click acts only when that name
 * matches the saved ChallengeProgress; it then opens ChallengeGameWnd on that map and closes
 * ChallengeOpenWnd2.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoxChallengeMono : MonoBehaviour
{
    public Transform trans1;
    private void Awake()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickEvent);
    }
    void OnClickEvent()
    {
        if (gameObject.name == SingLeton<MainData>.Instance.GameData.ChallengeProgress.ToString())
        {
            SingLeton<WindowSys>.Instance.OpenWnd<ChallengeGameWnd>();
            SingLeton<WindowSys>.Instance.GetWnd<ChallengeGameWnd>().ShowMap(int.Parse(gameObject.name));
            SingLeton<WindowSys>.Instance.GetWnd<ChallengeOpenWnd2>().Close();
        }
    }
}
