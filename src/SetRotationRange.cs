using UnityEngine;

public class SetRotationRange : MonoBehaviour
{
    int z;
    // Start is called before the first frame update
    void Start()
    {
        SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_GetCoin,false);
        // Integer Random.Range excludes 10, so z spins -10 to 9 degrees per frame.
        z = Random.Range(-10, 10);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, z), Space.Self);
    }
}
