/*
 * Sets up this object's TweenPosition to raise it into its placed local position from below, and
 * starts it at the lower point. Objects tagged Sphere start 1000 units lower with delay −0.0003 ×
 * y, so y = −1000 gives 0.3 s. Others start a screen height lower with delay delayFactor × y, so y
 * = −500 gives 1 s.
 */
using UnityEngine;

public class InitMenuButtonsTweener : MonoBehaviour {

    void Start()
    {
        if (gameObject.tag == "Sphere")
        {
            GetComponent<TweenPosition>().duration = 1;
            GetComponent<TweenPosition>().delay = -0.0003f * transform.localPosition.y;
            GetComponent<TweenPosition>().to = transform.localPosition;
            GetComponent<TweenPosition>().from = new Vector3(transform.localPosition.x, transform.localPosition.y - 1000, transform.localPosition.z);
            transform.localPosition = GetComponent<TweenPosition>().from;
        }
        else
        {
            GetComponent<TweenPosition>().duration = duration;
            GetComponent<TweenPosition>().delay = delayFactor * transform.localPosition.y;
            GetComponent<TweenPosition>().to = transform.localPosition;
            GetComponent<TweenPosition>().from = new Vector3(transform.localPosition.x, transform.localPosition.y - Screen.height, transform.localPosition.z);
            transform.localPosition = GetComponent<TweenPosition>().from;
        }
       

    }

    public float duration = 1f;
    public float delayFactor = -0.002f;
}
