/*
 * Fakes orbiting an object by swapping prerendered textures on a RawImage as a hidden rotation
 * advances, and it also zooms and pans that image. The input handlers MyOnDrag, MyOnZoom, SetZoom
 * and FocusObjectNamedAtZoom only write targets: rotationForce, zoomRatio and the position of
 * dummyScreenTransform. LateUpdate then eases screen and blurScreen toward dummyScreenTransform,
 * turns dummyTransform by rotationForce with decay, lets tagTransform and NGUIcamParent follow,
 * and picks the texture from the resulting yaw. Input comes from Unity touches, the mouse, or a
 * Check1 object polled in Update, whose positions MyOnDrag refreshes before reading.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FakeOrbitController : MonoBehaviour {

public UISlider slider;

/// <summary>
/// Start fills this from Resources and replaces any list set in the inspector; frame order maps to
/// yaw, one frame per 360/Count degrees.
/// </summary>
public List<Texture> images;

float image_width;
float image_heigth;
float ratio;

public string image_prefix;
public bool invertRotation;
public bool simulateFakeRotation = true;
public bool nameCorrection = true;
public float sensibility = 3.0f;
/// <summary>
/// Loop counters below this value get the zeroStr padding between prefix and number; later ones get
/// none.
/// </summary>
public int nbNameTCorrect = 10;
public GameObject screen;
public GameObject blurScreen;

public Camera cam;
public Transform NGUIcamParent;

public Transform dummyTransform;
public Transform dummyScreenTransform;
public Transform tagTransform;

public int currentMaterialIndex;
public int textureIndexOffset = 0;

/// <summary>
/// External touch source; Update searches the scene for it while it is null, not initialised or has
/// no touch.
/// </summary>
Check1 touchInfo;
/// <summary>
/// Previous position and per-read change of the first external touch, as old minus new; the fields
/// ending in 1 hold the same for the second touch.
/// </summary>
Vector2 oldTouchPos;
Vector2 deltaTouchPos;

Vector2 TouchPos;

Vector2 oldTouchPos1;
Vector2 deltaTouchPos1;

Vector2 TouchPos1;

Vector2 touchCenter;
float rotationForce;
/// <summary>
/// Reused four-slot buffer for GetWorldCorners: 0 bottom-left, 1 top-left, 2 top-right, 3
/// bottom-right.
/// </summary>
Vector3[] corners;

public bool disableContentOnZoom = true;
public bool scaleZoom = true;
public float maxzoom = 2f;
float lerpspeed = 0.3f;

/// <summary>
/// 1 means unzoomed; MyOnZoom clamps it to [1, maxzoom], while SetZoom and FocusObjectNamedAtZoom
/// set it unclamped. It drives the target z as (zoomRatio − 1) × −500.
/// </summary>
float zoomRatio = 1f;
public bool panEnabled = false;
/// <summary>
/// blockcontrol makes MyOnDrag and MyOnZoom ignore input while a focus animation runs; bcontinue
/// lets a newer focus call end an older run's wait.
/// </summary>
bool blockcontrol = false;
bool bcontinue = false;

void Update()
{
    // Scales raw external coordinates by 3/12000 and records how far each touch moved since the
    // last read. With no usable source the deltas are zeroed and the scene is searched again, once
    // per frame.
    if (touchInfo && touchInfo.m_Initialised && touchInfo.touchCount > 0)
    {
        TouchPos = new Vector2(touchInfo.TouchData.m_x / 12000f * 3, touchInfo.TouchData.m_y / 12000f * 3);
        deltaTouchPos = oldTouchPos - TouchPos;
        oldTouchPos = TouchPos;
        if (touchInfo.touchCount > 1)
        {
            TouchPos1 = new Vector2(touchInfo.TouchData1.m_x / 12000f * 3, touchInfo.TouchData1.m_y / 12000f * 3);
            deltaTouchPos1 = oldTouchPos1 - TouchPos1;
            oldTouchPos1 = TouchPos1;
        }
    }
    else
    {
        deltaTouchPos = Vector2.zero;
        deltaTouchPos1 = Vector2.zero;
        touchInfo = FindObjectOfType(typeof(Check1)) as Check1;
    }
}

public void SetZoom(float value)
{
    // Value 0 gives zoomRatio = maxzoom and value 1 gives 0; with maxzoom 2, value 0.5 gives 1 and
    // z 0, while value 0 gives z −500. No clamping is applied.
    zoomRatio = 0f + (maxzoom * (1 - value));
    dummyScreenTransform.transform.localPosition = new Vector3(dummyScreenTransform.transform.localPosition.x, dummyScreenTransform.transform.localPosition.y, (zoomRatio - 1) * -500f);
}

void Start()
{
    // Adjusts maxzoom to screen shape once: maxzoom 2 on 1920×1080 becomes 0.5 + 2 × 0.5625 =
    // 1.625, and on 1080×1920 about 4.06. Later resizes keep the first value.
    maxzoom = maxzoom /4 + maxzoom * ((float)Screen.height / Screen.width);
    corners = new Vector3[4];
    images = new List<Texture>();
    int i = 0;
    string zeroStr = "0";
    if(!nameCorrection)
        zeroStr = string.Empty;
    // Frames load as prefix + padding + number until the first missing resource, so a gap in
    // numbering ends the sequence. With offset 0 and nbNameTCorrect 10, names run prefix00 to
    // prefix09, then prefix10, prefix11.
    string path = image_prefix + zeroStr + (i+textureIndexOffset).ToString();

    Texture currentT = Resources.Load(path) as Texture;
    while(currentT != null)
    {
        images.Add(currentT);
        i++;
        if(i < nbNameTCorrect)
            path = image_prefix + zeroStr + (i+textureIndexOffset).ToString();
        else
            path = image_prefix + (i+textureIndexOffset).ToString();

        currentT = Resources.Load(path) as Texture;
    }
    // With no frames the size fields stay zero, the camera child is not aimed, and LateUpdate
    // never changes the texture.
    if(images.Count > 0)
    {
        image_width = images[0].width * 10000f;
        image_heigth = images[0].height * 10000f;
        ratio = image_width/image_heigth;
        if(Screen.width < image_width)
        {
            image_width = Screen.width;
            image_heigth = image_width/ratio;
        }
        // Aims the first child of NGUIcamParent at the parent's position, the pivot that
        // LateUpdate rotates.
        NGUIcamParent.GetChild(0).transform.LookAt(NGUIcamParent.transform.position);
    }

}

public void MyOnZoom()
{
    if(blockcontrol)
        return;

    // The scroll wheel gives the base step; during a pinch from either source, touchDelta replaces
    // it. MyOnDrag writes touchDelta just before calling here.
    float deltaZoom = Input.mouseScrollDelta.y * 0.1f;
    if (Input.touchCount == 2 || (touchInfo && touchInfo.m_Initialised && touchInfo.touchCount > 1))
    {
        deltaZoom = touchDelta / 100;
    }
    // At the maximum, zooming in is ignored but zooming out still proceeds.
    if(zoomRatio >= maxzoom && deltaZoom > 0f)
        return;

    Vector3 zoomOffsetPos = new Vector3(0,0,0);
    RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out zoomOffsetPos);

    Vector3 zoomOffsetPos2 = new Vector3(0,0,0);
    RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out zoomOffsetPos2);

    // Converts the step to world units using the world distance across the screen's bottom edge,
    // over 300: a step of 0.1 with a 600-unit span adds 0.2 to zoomRatio.
    deltaZoom = deltaZoom / 300 * Mathf.Abs(zoomOffsetPos.x - zoomOffsetPos2.x);

    zoomRatio = Mathf.Clamp(zoomRatio  + deltaZoom  , 1f , maxzoom);
    // Both blocks run on every zoom call and search the whole scene. Above 1, every TweenAlpha and
    // TweenScale plays forward and particle renderers hide; back at exactly 1 they reverse and
    // show again.
    if(zoomRatio > 1f && disableContentOnZoom)
    {
        TweenAlpha[] alphaTweens = FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[];
        foreach(TweenAlpha g in alphaTweens)
        {
            g.PlayForward();
        }

        TweenScale[] scaleTweens = FindObjectsOfType(typeof(TweenScale)) as TweenScale[];
        foreach(TweenScale g in scaleTweens)
        {
            g.PlayForward();
        }

        ParticleSystem[] particleSystems = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        foreach(ParticleSystem g in particleSystems)
        {
            g.renderer.enabled = false;
        }
    }

    if(zoomRatio == 1f && disableContentOnZoom)
    {
        TweenAlpha[] alphaTweens = FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[];
        foreach(TweenAlpha g in alphaTweens)
        {
            g.PlayReverse();
        }

        TweenScale[] scaleTweens = FindObjectsOfType(typeof(TweenScale)) as TweenScale[];
        foreach(TweenScale g in scaleTweens)
        {
            g.PlayReverse();
        }

        ParticleSystem[] particleSystems = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        foreach(ParticleSystem g in particleSystems)
        {
            g.renderer.enabled = true;
        }
    }

    // scaleZoom enlarges the screen directly; otherwise zoom moves dummyScreenTransform along z
    // and, while touches are down, pans toward the pinch.
    if(scaleZoom)
    {
        screen.transform.localScale = new Vector3(1,1,1) * zoomRatio;
    }
    else
    {
        if(Input.touchCount > 0)
        {
            // The pinch centre's offset from screen centre, over 50: a pinch 200 pixels right of
            // centre gives 4, which moves the target 4 × −deltaZoom world units on x.
            Vector2 offsetToMap = new Vector2(-Screen.width/2,-Screen.height/2) + touchCenter;

            offsetToMap = offsetToMap / 50;
            screen.GetComponent<RectTransform>().GetWorldCorners(corners);
            // Edge checks in screen space: an axis's offset is zeroed when movement goes that way
            // and both tested corner conditions hold. MyOnDrag repeats the same checks for
            // panning.
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0 && offsetToMap.x > 0)
            {
                if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
                {
                    offsetToMap = new Vector2(0,offsetToMap.y);
                }
            }
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width && offsetToMap.x < 0)
            {
                if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
                {
                    offsetToMap = new Vector2(0,offsetToMap.y);
                }
            }
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height && offsetToMap.y < 0)
            {
                if( RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
                {
                    offsetToMap = new Vector2(offsetToMap.x, 0);
                }
            }
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0 && offsetToMap.y > 0)
            {
                if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
                {
                    offsetToMap = new Vector2(offsetToMap.x, 0);
                }
            }
            dummyScreenTransform.transform.position += new Vector3(offsetToMap.x * -deltaZoom, offsetToMap.y * -deltaZoom, 0);
        }
        dummyScreenTransform.transform.localPosition = new Vector3(dummyScreenTransform.transform.localPosition.x, dummyScreenTransform.transform.localPosition.y, (zoomRatio - 1) * -500f);
        

    }
}

/// <summary>
/// Change in pinch distance; MyOnDrag sets it and MyOnZoom reads it within the same call.
/// </summary>
float touchDelta;

public void MyOnDrag()
{
    // Refreshes the external touch positions and deltas before the branches below read them.
    Update();
    if(blockcontrol)
        return;
    float maxForce = 3f;

    // Mouse rotation runs only off Android and iOS and only without pan: it uses the mouse X axis
    // clamped to ±3, or the external first-touch delta when both axes read 0. A single touch
    // instead uses its delta x over 8, so a 16-pixel swipe gives 2.
    if (Input.GetMouseButton(0) && !panEnabled &&
        Application.platform != RuntimePlatform.Android &&
        Application.platform != RuntimePlatform.IPhonePlayer)
    {
        rotationForce = Mathf.Clamp(Input.GetAxis("Mouse X"), -maxForce, maxForce);
        if(Input.GetAxis("Mouse Y") == 0 && Input.GetAxis("Mouse X") == 0)
            rotationForce = Mathf.Clamp(-deltaTouchPos.x, -maxForce, maxForce);
    }
    else if (Input.touchCount == 1 && !panEnabled)
        rotationForce = Mathf.Clamp(Input.GetTouch(0).FixedTouchDelta().x / (8f), -maxForce, maxForce);
    else if (Input.touchCount == 1 && panEnabled)
    {
        // Single-touch pan: the touch delta is scaled by sensibility/20, then zeroed per axis by
        // the edge checks.
        screen.GetComponent<RectTransform>().GetWorldCorners(corners);
        float horizontalDelta = Input.GetTouch(0).FixedTouchDelta().x/20f * sensibility;
        float verticalDelta = Input.GetTouch(0).FixedTouchDelta().y/20f * sensibility;
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0 && horizontalDelta > 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
            {
                horizontalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width && horizontalDelta < 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
            {
                horizontalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height && verticalDelta < 0)
        {
            if( RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
            {
                verticalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0 && verticalDelta > 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
            {
                verticalDelta = 0f;
            }
        }

        Vector3 zoomOffsetPos = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out zoomOffsetPos);

        Vector3 zoomOffsetPos2 = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out zoomOffsetPos2);

        Vector3 zoomOffsetHeigth = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,Screen.height), cam, out zoomOffsetHeigth);
        
        // Moves the target by delta/200 of the screen's world width and height: horizontalDelta 10
        // over a 400-unit span moves it 20 units, and LateUpdate eases the screen there.
        dummyScreenTransform.transform.position += new Vector3((horizontalDelta / 200) * Mathf.Abs(zoomOffsetPos.x - zoomOffsetPos2.x), (verticalDelta / 200) * Mathf.Abs(zoomOffsetPos.y - zoomOffsetHeigth.y), 0);
        // The screen's anchored position as a fraction of screen size, negated, becomes the
        // viewport offset of the camera script under NGUIcamParent.
        Vector2 offsetCam = new Vector2(screen.GetComponent<RectTransform>().anchoredPosition.x/Screen.width,screen.GetComponent<RectTransform>().anchoredPosition.y/Screen.height);
        NGUIcamParent.GetChild(0).GetComponent<CamScript>().viewportOffset = -offsetCam;
    }
    else if (panEnabled && Input.GetMouseButton(0) &&
        Application.platform != RuntimePlatform.Android &&
        Application.platform != RuntimePlatform.IPhonePlayer)
    {
        screen.GetComponent<RectTransform>().GetWorldCorners(corners);
        // Mouse axes times sensibility; when the mouse is still, the external touch deltas stand
        // in, with x negated.
        float horizontalDelta = Input.GetAxis("Mouse X") * sensibility;
        float verticalDelta = Input.GetAxis("Mouse Y") * sensibility;
        if(Input.GetAxis("Mouse Y") == 0 && Input.GetAxis("Mouse X") == 0)
        {
            horizontalDelta = -deltaTouchPos.x * sensibility;
            verticalDelta = deltaTouchPos.y * sensibility;
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x >= 0 && horizontalDelta > 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x >= Screen.width)
            {
                horizontalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).x <= Screen.width && horizontalDelta < 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[0]).x <= 0)
            {
                horizontalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y <= Screen.height && verticalDelta < 0)
        {
            if( RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y <= 0)
            {
                verticalDelta = 0f;
            }
        }
        if(RectTransformUtility.WorldToScreenPoint(cam, corners[3]).y >= 0 && verticalDelta > 0)
        {
            if(RectTransformUtility.WorldToScreenPoint(cam, corners[1]).y >= Screen.height)
            {
                verticalDelta = 0f;
            }
        }

        Vector3 zoomOffsetPos = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,0), cam, out zoomOffsetPos);

        Vector3 zoomOffsetPos2 = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(Screen.width,0), cam, out zoomOffsetPos2);

        Vector3 zoomOffsetHeigth = new Vector3(0,0,0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(screen.GetComponent<RectTransform>(), new Vector2(0,Screen.height), cam, out zoomOffsetHeigth);
        
        dummyScreenTransform.transform.position += new Vector3((horizontalDelta / 200) * Mathf.Abs(zoomOffsetPos.x - zoomOffsetPos2.x), (verticalDelta / 200) * Mathf.Abs(zoomOffsetPos.y - zoomOffsetHeigth.y), 0);
        Vector2 offsetCam = new Vector2(screen.GetComponent<RectTransform>().anchoredPosition.x/Screen.width,screen.GetComponent<RectTransform>().anchoredPosition.y/Screen.height);

        NGUIcamParent.GetChild(0).GetComponent<CamScript>().viewportOffset = -offsetCam;
    }

    // touchDelta is the change in finger distance over half of each finger's touch delta, the same
    // for both. It is positive when the fingers spread, which zooms in. touchCenter is their
    // midpoint.
    if (Input.touchCount == 2)
    {
        if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            Vector2 delta = Input.GetTouch(0).position - Input.GetTouch(1).position;
            Vector2 lastdelta = (Input.GetTouch(0).position - Input.GetTouch(0).FixedTouchDelta()/2f) - (Input.GetTouch(1).position - Input.GetTouch(1).FixedTouchDelta()/2f);

            touchDelta = delta.magnitude - lastdelta.magnitude;
            touchCenter = (Input.GetTouch(0).position + Input.GetTouch(1).position)/2;
            MyOnZoom();
        }
    }
    // The external frame's pinch: previous positions are current + delta, as its deltas are old
    // minus new.
    if (touchInfo && touchInfo.m_Initialised && touchInfo.touchCount > 1)
    {
        touchDelta = (TouchPos - TouchPos1).magnitude - ((TouchPos + deltaTouchPos) - (TouchPos1 + deltaTouchPos1)).magnitude;
        MyOnZoom();
    }
}

/// <summary>
/// Over about 0.75 s, easing slows to 0.1 and input is blocked, then both are restored. If a newer
/// FocusObjectNamedAtZoom clears bcontinue, this run exits without restoring and leaves that to the
/// newer run.
/// </summary>
IEnumerator FocusObjectNamedAtZoomCor()
{
    yield return null;
    lerpspeed = 0.1f;
    blockcontrol = true;
    bcontinue = true;
    float timer = Time.time;
    while(Time.time - timer < 0.75f && bcontinue)
        yield return null;
    
    if(bcontinue)
    {
        blockcontrol = false;
        lerpspeed = 0.3f;
    }
        
}

/// <summary>
/// Does nothing for an unknown name. Otherwise it centres the object by moving the target to the
/// negative of the object's local position and zooms to maxzoom × zoom unclamped: zoom 0.5 with
/// maxzoom 2 gives ratio 1 and z 0.
/// </summary>
public void FocusObjectNamedAtZoom(string name, float zoom)
{
    GameObject baseObject = GameObject.Find(name);
    if(!baseObject)
        return;

    if(slider)
        slider.value = 0;

    bcontinue = false;
    StartCoroutine(FocusObjectNamedAtZoomCor());
    zoomRatio = maxzoom  * zoom;
    dummyScreenTransform.transform.localPosition = new Vector3(-baseObject.GetComponent<RectTransform>().localPosition.x, -baseObject.GetComponent<RectTransform>().localPosition.y, dummyScreenTransform.transform.localPosition.z);

    dummyScreenTransform.transform.localPosition = new Vector3(dummyScreenTransform.transform.localPosition.x, dummyScreenTransform.transform.localPosition.y, (zoomRatio - 1) * -500f);
}

float timeSinceLastInput = 0;
void LateUpdate () 
{

    if (dummyScreenTransform)
    {
        // Closes 30% of the remaining gap per frame, or 10% while focusing, so speed depends on
        // frame rate. blurScreen eases from a point 5 units behind the screen on z.
        screen.transform.position = Vector3.Lerp(screen.transform.position,
                                                dummyScreenTransform.position, lerpspeed);
        blurScreen.transform.position = Vector3.Lerp(screen.transform.position + new Vector3(0,0,5),
                                                dummyScreenTransform.position, lerpspeed);

    }
    // Turns the hidden transform by rotationForce × sensibility degrees per frame around this
    // object's position.
    dummyTransform.RotateAround(transform.position, Vector3.up, rotationForce * sensibility);

    // && binds tighter than ||, so any single touch, or a held left mouse button off Android and
    // iOS, counts as input.
    if (Input.touchCount == 1 ||
        Input.GetMouseButton(0) && 
        Application.platform != RuntimePlatform.Android &&
        Application.platform != RuntimePlatform.IPhonePlayer)
        timeSinceLastInput = Time.time;

    // Inertia: from 0.1 s after the last input, the force decays by 4 per second and snaps to 0
    // within 0.1 of zero, so a force of 3 stops in about 0.7 s.
    if (Time.time - timeSinceLastInput > 0.1f && Mathf.Abs(rotationForce) > 0.1f)
        rotationForce -= Time.deltaTime * 4f * Mathf.Sign(rotationForce);
    if (Mathf.Abs(rotationForce) <= 0.1f)
        rotationForce = 0;

    // tagTransform closes 20% of the gap to the hidden rotation each frame, and NGUIcamParent
    // copies it.
    tagTransform.rotation = Quaternion.Lerp(tagTransform.rotation, dummyTransform.rotation, 0.2f);
    NGUIcamParent.rotation = tagTransform.rotation;

    if (images.Count > 0)
    {
        // Frame index from yaw: with 72 frames, 100° gives floor(20) = 20 and 102° still gives 20.
        // The clamp keeps the result inside the list.
        int newMaterialIndex = Mathf.Clamp((int)Mathf.Floor((tagTransform.eulerAngles.y) / 360 * images.Count), 0, images.Count - 1);

        // Snaps camera yaw to the frame's own angle (20/72 × 360 = 100°), using the index before
        // any inversion.
        if (simulateFakeRotation)
            NGUIcamParent.eulerAngles = new Vector3(NGUIcamParent.eulerAngles.x, ((float)newMaterialIndex / images.Count) * 360, NGUIcamParent.eulerAngles.z);


        if (invertRotation)
        {
            // Index i becomes Count − 1 − i, so 20 of 72 becomes 51.
            newMaterialIndex = Mathf.Abs(newMaterialIndex - images.Count + 1);
        }
        // Both screens get a new texture only when the index changes.
        if (currentMaterialIndex != newMaterialIndex)
        {
            currentMaterialIndex = newMaterialIndex;
            screen.GetComponent<RawImage>().texture = images[currentMaterialIndex];
            blurScreen.GetComponent<RawImage>().texture = images[currentMaterialIndex];
        }
    }
}
}
