using UnityEngine;

public class RealTimeAnimator : MonoBehaviour
{
    Animator _animator;
    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // UnscaledTime ignores Time.timeScale, so animations play at normal speed while paused;
        // reapplied every frame.
        _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }



}
