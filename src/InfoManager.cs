/*
 * Opens and closes an info panel by playing its TweenPosition forward or in reverse and switching
 * the panel's child colliders to match. IsScaleOffAfterTween chooses the timing: without it
 * colliders switch at once, and with it they are off while open and come back only after a close
 * tween via EnableCollider. ToggleScale puts the panel back at its stored start position with a
 * flattened scale.
 */
using UnityEngine;
using System.Collections;

public class InfoManager : MonoBehaviour {

    public GameObject infoPanel;
    public bool bIsOpen = false;
    public bool IsScaleOffAfterTween = false;
    Vector3 baseScale;
    Vector3 OffScale;
    Vector3 basePos;
	// Use this for initialization
	void Start () {
        if(!infoPanel)
            return;
        basePos = infoPanel.transform.localPosition;
        
        baseScale = infoPanel.transform.localScale;
        OffScale = new Vector3(1,0.01f,1);
	}

    /// <summary>
    /// Does nothing while the panel sits at its start position; otherwise it flattens the panel to
    /// OffScale (y 0.01) and moves it back.
    /// </summary>
    public void ToggleScale()
    {
        if(basePos == infoPanel.transform.localPosition)
            return;
        infoPanel.transform.localScale = OffScale;
        infoPanel.transform.localPosition = basePos;
    }

    IEnumerator EnableCollider()
    {
        // Waits the tween length plus 0.1 s, then sets colliders to !bIsOpen, which enables them
        // after a close.
        yield return new WaitForSeconds(infoPanel.GetComponent<TweenPosition>().duration + 0.1f);
        Collider[] cols = infoPanel.GetComponentsInChildren<Collider>();
        foreach (Collider col in cols)
        {
            col.enabled = !bIsOpen;
        }

    }

    public void ToggleInfoPanel()
    {
        if (bIsOpen)
        {
            bIsOpen = false;

            if (!IsScaleOffAfterTween)
            {
                Collider[] cols = infoPanel.GetComponentsInChildren<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = false;
                }
            }

            infoPanel.transform.localScale = baseScale;

            if (infoPanel.GetComponent<TweenPosition>())
                infoPanel.GetComponent<TweenPosition>().PlayReverse();

            if(IsScaleOffAfterTween)
                StartCoroutine(EnableCollider());
        }
        else
        {
            bIsOpen = true;
            if (!IsScaleOffAfterTween)
            {
                Collider[] cols = infoPanel.GetComponentsInChildren<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = true;
                }
            }
            // Opening removes a TweenAlpha from this object's first child after setting that
            // child's sprite alpha to 1, so it stays fully opaque. This requires at least one
            // child.
            if (transform.GetChild(0).GetComponent<TweenAlpha>() != null)
            {
                if (transform.GetChild(0).GetComponent<UISprite>())
                {
                Color oldColor = transform.GetChild(0).GetComponent<UISprite>().color;
				transform.GetChild(0).GetComponent<UISprite>().color = new Color(oldColor.r, oldColor.g, oldColor.b, 1);
                }
                Destroy(transform.GetChild(0).GetComponent<TweenAlpha>());
            }

            if (infoPanel.GetComponent<TweenPosition>())
                infoPanel.GetComponent<TweenPosition>().PlayForward();

            // In this mode colliders stay off while the panel is open, and the panel returns to
            // its base scale.
            if (IsScaleOffAfterTween)
            {
                Collider[] cols = infoPanel.GetComponentsInChildren<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = false;
                }
                infoPanel.transform.localScale = baseScale;
            }
        }
    }
}
