/*
 * Turns a mouse or touch drag into a launch direction, previews it with guide lines and a mark,
 * and fires the balls held by BallManager. Update tracks the press, the drag, a right-click cancel
 * and the release; dragging sets Direction and calls DrawLine, which circle-casts along it to
 * place the guide line and the mark. Releasing after a valid drag calls Shot, which spreads the
 * ball count over at most maxBall balls and sets isShot. That flag blocks aiming until Init clears
 * it and refreshes the ball counter. SetTheme restyles the sprites and line colours.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Shooter : MonoBehaviour
{
    public GameObject dummy;
    public GameObject mark;
    public StageManager stageManager;
    public BallManager ballManager;
    public BallCounter ballCounter;
    public LineRenderer guideLine;
    public LineRenderer subGuideLine;
    public LayerMask guideLayer;
    public LayerMask subGuideLayer;

    /// <summary>
    /// Turns on the reflected second guide; when false, the sub line is never drawn and is hidden
    /// from Start.
    /// </summary>
    public bool isSubGuideLine = false;
    public ParticleSystem cancelParticle;

    public float ballRadius = 12.0f;

    /// <summary>
    /// lineTileSize is the world length of one texture repeat on the animated lines; lineSpeed is
    /// how far the texture offset moves per second.
    /// </summary>
    public float lineTileSize = 64.0f;
    public float lineSpeed = 1.0f;
    public bool isOnlyDragHorizontal = false;
    public bool isLineAnimation = false;

    /// <summary>
    /// Direction keeps the last aim after release, so the isReady flag is what stops an old aim
    /// from being fired again.
    /// </summary>
    Vector2 Direction = Vector2.zero;
    Vector2 Tiling = Vector2.one;
    Vector2 Tiling2 = Vector2.one;

    /// <summary>
    /// The offsets persist across frames, so the scrolling continues while the aim changes.
    /// </summary>
    Vector2 Offset = Vector2.zero;
    Vector2 Offset2 = Vector2.zero;

    Vector3 startInput;

    /// <summary>
    /// isShot blocks input from Shot until Init runs; isReady means the current drag has passed the
    /// dead zone; isInput means a press began outside UI and has not been released or cancelled.
    /// </summary>
    bool isShot;
    bool isReady;
    bool isInput;

    /// <summary>
    /// Length of every guide circle-cast; Start sets it to the square root of 878400, about 937.2
    /// world units.
    /// </summary>
    float guideDistance = float.MaxValue;

    /// <summary>
    /// Upper limit of balls spawned per shot, replaced in Start by BallMaxCount. It must stay above
    /// zero, since Shot divides by it.
    /// </summary>
    int maxBall = 250;

    void Start ()
    {
        if (GameManager.Instance != null)
        {
            maxBall = GameManager.Instance.BallMaxCount;
        }

        // Both lines draw on the Ball sorting layer at order 1; the main line stays hidden until a
        // drag draws it.
        if (guideLine != null)
        {
            guideLine.sortingLayerName = "Ball";
            guideLine.sortingOrder = 1;

            guideLine.enabled = false;
        }

        if (subGuideLine != null)
        {
            subGuideLine.sortingLayerName = "Ball";
            subGuideLine.sortingOrder = 1;

            subGuideLine.enabled = isSubGuideLine;
        }

        if (mark != null)
        {
            mark.SetActive (false);
        }

        // square Width
        guideDistance = Mathf.Pow (878400.0f, 0.5f);
        Debug.Log ("Guide Max Distance : " + guideDistance);
    }

    void Update ()
    {
        // Input over UI is ignored, except a release that ends an aim, and no aiming happens while
        // a shot is in flight until Init clears isShot.
        if ((CheckTouchUI () && !Input.GetMouseButtonUp (0)) || isShot)
        {
            return;
        }

        // A new press records the screen start point and collapses the line to a point, so the
        // preview from the last aim is not shown.
        if (Input.GetMouseButtonDown (0))
        {
            startInput = Input.mousePosition;

            if (guideLine != null)
            {
                guideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
            }

            isInput = true;
            isReady = false;
        }

        if (isInput)
        {
            if (Input.GetMouseButton (0))
            {
                // A 15-pixel dead zone: until the drag passes it, isReady stays false, so a tap,
                // or a drag moved back to its start, is released without shooting.
                if (Vector3.Distance (Input.mousePosition, startInput) > 15)
                {
                    Vector3 px = Input.mousePosition - startInput;

                    float angle = 0;

                    if (isOnlyDragHorizontal)
                    {
                        // Maps drag width to angle: no horizontal move gives 90 (straight up), and
                        // a drag right by half the screen width gives 90 - 80 = 10. The result can
                        // go negative because C# % keeps the sign; the clamp below brings it back
                        // into 10 to 170.
                        angle = (90.0f - ((px.x / Screen.width) * 160.0f)) % 360.0f;
                    }
                    else
                    {
                        // Normalises atan2 to 0 to 360, then folds any downward drag to one side:
                        // above 180 up to 270 becomes 180 (left), and above 270 becomes 0 (right).
                        // For example, a drag of (10, -20) gives about -63.4, then 296.6, which
                        // becomes 0 and is clamped to 10.
                        angle = (Point2Angle (px) + 360.0f) % 360.0f;
                        if (angle < 0 || angle > 180)
                        {
                            if (angle <= 270)
                            {
                                angle = 180;
                            }
                            else
                            {
                                angle = 0;
                            }
                        }
                    }

                    // Clamping to 10 to 170 keeps every shot at least 10 degrees above horizontal.
                    Direction = Angle2Direction (Mathf.Clamp (angle, 10.0f, 170));

                    DrawLine ();
                    isReady = true;
                }
                else
                {
                    isReady = false;
                }
            }

            // 발사 취소
            if (Input.GetMouseButtonDown (1))
            {
                isInput = false;
                if (guideLine != null)
                {
                    guideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                    guideLine.enabled = false;
                }

                if (isSubGuideLine)
                {
                    if (subGuideLine != null)
                    {
                        subGuideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                        subGuideLine.enabled = false;
                    }
                }

                if (mark != null)
                {
                    mark.transform.position = transform.position;
                    mark.SetActive (false);
                }

                if (cancelParticle != null)
                {
                    Vector3 position = Input.mousePosition;
                    // Using the camera's negated z as the depth places the particle on the z = 0
                    // plane for a camera facing along +z.
                    position.z = -(Camera.main.transform.position.z);

                    cancelParticle.transform.position = Camera.main.ScreenToWorldPoint (position);
                    cancelParticle.Play (true);
                }
            }

            if (Input.GetMouseButtonUp (0))
            {
                // Shot fires only after a drag past the dead zone; either way, the preview is
                // cleared and input ends.
                if (isReady)
                {
                    if (Direction != Vector2.zero)
                    {
                        Shot ();
                    }
                }

                if (guideLine != null)
                {
                    guideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                    guideLine.enabled = false;
                }

                if (isSubGuideLine)
                {
                    if (subGuideLine != null)
                    {
                        subGuideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                        subGuideLine.enabled = false;
                    }
                }

                if (mark != null)
                {
                    mark.transform.position = transform.position;
                    mark.SetActive (false);
                }

                isInput = false;
            }
        }
    }

    public void SetTheme (Sprite dummySprite, Sprite markSprite, Color guideStartColor, Color guideEndColor)
    {
        if (dummy != null && dummySprite != null)
        {
            // Only the sprite is swapped, so the dummy and the mark need a SpriteRenderer whenever
            // a sprite is passed.
            SpriteRenderer sr = dummy.GetComponent <SpriteRenderer> ();
            sr.sprite = dummySprite;
        }

        if (guideLine != null)
        {
            guideLine.SetColors (guideStartColor, guideEndColor);
        }

        if (isSubGuideLine)
        {
            if (subGuideLine != null)
            {
                Color subGuideStartColor = guideStartColor;
                // The sub line fades from half the start alpha to fully transparent.
                subGuideStartColor.a /= 2;

                Color subGuideEndColor = guideEndColor;
                subGuideEndColor.a = 0;

                subGuideLine.SetColors (subGuideStartColor, subGuideEndColor);
            }
        }

        if (mark != null)
        {
            SpriteRenderer sr = mark.GetComponent <SpriteRenderer> ();
            sr.sprite = markSprite;
        }
    }

    bool CheckTouchUI ()
    {
        // Raycasts through every UI raycaster at the pointer, and a single hit counts as touching
        // UI. EventSystem.current must exist in the scene.
        PointerEventData pointerData = new PointerEventData (EventSystem.current);
        pointerData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

        List <RaycastResult> hit = new List <RaycastResult> ();
        EventSystem.current.RaycastAll (pointerData, hit);

        return hit.Count > 0;
    }

    /// <summary>
    /// Re-arms the shooter after a shot: clears isShot, hides the preview and the mark, and sets
    /// the counter from BallManager's current count and position.
    /// </summary>
    public void Init ()
    {
        isShot = false;

        if (guideLine != null)
        {
            guideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
            guideLine.enabled = false;
        }

        if (isSubGuideLine)
        {
            if (subGuideLine != null)
            {
                subGuideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                subGuideLine.enabled = false;
            }
        }

        if (mark != null)
        {
            mark.transform.position = transform.position;
            mark.SetActive (false);
        }

        if (ballManager != null && ballCounter != null)
        {
            ballCounter.SetValue (ballManager.GetBallCount (), ballManager.GetPosition ());
        }
    }

    public void Shot ()
    {
        // ShowSpeedButton runs before the isShot check, so it is called even when a repeated Shot
        // fires nothing.
        if (stageManager != null)
        {
            stageManager.ShowSpeedButton ();
        }

        if (isShot == false)
        {
            if (ballManager != null)
            {
                Ball ball = null;
                int ballCount = ballManager.GetBallCount ();

                if (ballCounter != null)
                {
                    ballCounter.SetCount (ballCount, ballManager.GetPosition ());
                }

                // Balls beyond maxBall are folded into the spawned ones. With 600 balls and
                // maxBall 250, shotCount is 2 and the remainder is 100. So 250 balls spawn: the
                // first 100 carry 3 and the other 150 carry 2, which totals 600. Below maxBall,
                // each ball carries 1.
                int shotCount = ballCount / maxBall;
                int shotCountRemain = ballCount % maxBall;

                for (int i = 0; i < (ballCount < maxBall ? ballCount : maxBall); ++i)
                {
                    ball = ballManager.GetBall ();
                    ball.transform.position = ballManager.GetPosition ();

                    if (shotCount > 0)
                    {
                        if (i < shotCountRemain)
                        {
                            // The third argument grows by 0.08 per spawned ball, so ball 10 gets
                            // 0.8.
                            ball.Init ((1 + shotCount), 800, i * 0.08f, Direction);
                        }
                        else
                        {
                            ball.Init ((shotCount), 800, i * 0.08f, Direction);
                        }
                    }
                    else
                    {
                        ball.Init (1, 800, i * 0.08f, Direction);
                    }
                }

                if (dummy != null)
                {
                    dummy.SetActive (false);
                }

                isShot = true;
            }
        }
    }

    public void DrawLine ()
    {
        // Casts from BallManager's position when it is assigned, or from this transform otherwise.
        Vector2 origin = transform.position;

        if (ballManager != null)
        {
            origin = ballManager.GetPosition ();
        }

        // The circle cast finds where a circle of ballRadius would first touch something on
        // guideLayer. end is the circle's centre at that contact, not the contact point itself.
        RaycastHit2D hit = Physics2D.CircleCast (origin, ballRadius, Direction, guideDistance, guideLayer.value);

        // With no hit, nothing is updated, so the lines and the mark keep their last positions.
        if (hit.collider != null)
        {
            Vector2 end = origin + Direction * hit.distance;

            if (mark != null)
            {
                mark.transform.position = end;
                mark.SetActive (true);
            }

            if (guideLine != null)
            {
                guideLine.enabled = true;
                guideLine.SetPositions (new Vector3[2] { origin, end });

                if (isLineAnimation)
                {
                    // The texture repeats once per lineTileSize of length, so a 320-unit line with
                    // a tile size of 64 repeats it 5 times. The offset moves left by lineSpeed per
                    // second, and % 1 keeps it within (-1, 0].
                    Tiling = new Vector2 (hit.distance / lineTileSize, 1);
                    Offset -= Vector2.right * lineSpeed * Time.deltaTime;
                    Offset.x = Offset.x % 1.0f;

                    guideLine.material.SetTextureScale ("_MainTex", Tiling);
                    guideLine.material.SetTextureOffset ("_MainTex", Offset);
                }
            }

            if (isSubGuideLine)
            {
                if (subGuideLine != null)
                {
                    // Only a hit on a Wall-tagged collider gets a bounce preview; any other tag
                    // hides and collapses the sub line.
                    if (hit.collider.tag.Equals ("Wall"))
                    {
                        Vector2 subDirection = Vector2.Reflect (Direction, hit.normal);
                        // The reflected cast starts one unit past end along the new direction,
                        // stepping off the wall before casting.
                        RaycastHit2D subHit = Physics2D.CircleCast (end + subDirection,
                                                                    ballRadius,
                                                                    subDirection,
                                                                    guideDistance,
                                                                    subGuideLayer.value);

                        if (subHit.collider != null)
                        {
                            // Only a quarter of the reflected distance is drawn, so a 400-unit
                            // free path shows as 100 units beyond the start point.
                            Vector2 subEnd = end + subDirection + subDirection * subHit.distance / 4;

                            subGuideLine.enabled = true;
                            subGuideLine.SetPositions (new Vector3[2] { end, subEnd });

                            if (isLineAnimation)
                            {
                                Tiling2 = new Vector2 (subHit.distance / 4 / lineTileSize, 1);
                                Offset2 -= Vector2.right * lineSpeed * Time.deltaTime;
                                Offset2.x = Offset2.x % 1.0f;

                                subGuideLine.material.SetTextureScale ("_MainTex", Tiling2);
                                subGuideLine.material.SetTextureOffset ("_MainTex", Offset2);
                            }
                        }
                    }
                    else
                    {
                        subGuideLine.enabled = false;
                        subGuideLine.SetPositions (new Vector3[2] { transform.position, transform.position });
                    }
                }
            }
        }
    }

    public void DrawReset ()
    {
        // ballManager must be assigned here, since it is used before any check.
        int ballCount = ballManager.GetBallCount ();

        if (ballCounter != null)
        {
            ballCounter.SetCount (ballCount, ballManager.GetPosition ());
        }
    }

    /// <summary>
    /// Returns degrees from -180 to 180, measured counter-clockwise from +x.
    /// </summary>
    public float Point2Angle (Vector3 point)
    {
        return Mathf.Atan2 (point.y, point.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Inverse of Point2Angle, giving a unit vector: 90 gives (0, 1) and 10 gives about (0.985,
    /// 0.174).
    /// </summary>
    public Vector2 Angle2Direction (float angle)
    {
        return new Vector2 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin (angle * Mathf.Deg2Rad));
    }
}
