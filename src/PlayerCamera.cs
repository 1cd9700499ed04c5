/*
 * Letterboxes or pillarboxes the camera to a fixed aspect ratio chosen in the inspector. Start
 * falls back to Camera.main when no camera is set and sizes the viewport. LateUpdate resizes again
 * only when the screen flips between portrait and landscape. ScreenResize compares the screen's
 * height/width ratio with the target from GetAspect and sets targetCamera.rect, a normalised
 * viewport centred on the axis with spare room.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public enum RatioType
    {
        Ratio_16_by_9,
        Ratio_3_by_2,
        Ratio_4_by_3,
    }

    public RatioType ratioType;

    public Camera targetCamera;

    /// <summary>
    /// Orientation recorded at the last resize; a resolution change within the same orientation
    /// does not trigger a new resize.
    /// </summary>
    private bool isLandscape;

    // Use this for initialization
    private void Start()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }

        ScreenResize();
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        if (CheckScreenSize())
        {
            ScreenResize();
        }
    }

    private bool CheckScreenSize()
    {
        if ((isLandscape && Screen.width < Screen.height) || (!isLandscape && Screen.width > Screen.height))
        {
            return true;
        }

        return false;
    }

    private void ScreenResize()
    {
        float width = 1;
        float currentAspect = 1;
        float currentScreenAspect = 1;

        isLandscape = Screen.width > Screen.height;
        currentAspect = GetAspect(isLandscape);

        if (isLandscape == false)
        {
            currentScreenAspect = ((float)Screen.height) / Screen.width;

            // A portrait screen at least as tall as the target gets bars above and below. Example:
            // a 16:9 target on 1080x2340 has ratio 2.17, which is at least 1.778, so the height
            // fraction is (1080/2340)*1.778, about 0.82, and the rect y is about 0.09.
            if (currentScreenAspect >= currentAspect)
            {
                width = ((float)Screen.width / Screen.height) * currentAspect;

                targetCamera.rect = new Rect(0, 0.5f - (width / 2f), 1, width);
            }
            else
            {
                // 기본이 세로 모드 일 경우 ( 가로가 짧다)
                // 초기에 동영상 광고 때문에 가로 캔버스로 제작 됨
                // 가로의 기준이 질라가 아니여서 가로를 입력받는 곳이 없음
                // 팝업까지 합친 곳이 캔버스 크기보다 길어져 비율을 조정해줘야 됨
                currentAspect = GetAspect(isLandscape == false);

                // A shorter portrait screen uses the landscape value, for example 0.5625. Example:
                // 1536x2048 gives (2048/1536)*0.5625 = 0.75 of the width, centred from x 0.125.
                width = ((float)Screen.height / Screen.width) * currentAspect;
                targetCamera.rect = new Rect(0.5f - (width / 2f), 0, width, 1);
            }
        }
        else
        {
            currentScreenAspect = ((float)Screen.height) / Screen.width;

            // A landscape screen wider than the target gets side bars. Example: 2340x1080 against
            // 0.5625 gives a width of 0.4615/0.5625, about 0.82, with x about 0.09.
            if (currentScreenAspect <= currentAspect)
            {
                width = ((float)Screen.height / Screen.width) / currentAspect;
                targetCamera.rect = new Rect(0.5f - (width / 2f), 0, width, 1);
            }
            else
            {
                // A taller landscape screen switches to the portrait value. Example: 2048x1536 at
                // 16:9 gives 1.333/1.778 = 0.75 of the height, with y 0.125.
                currentAspect = GetAspect(isLandscape == false);

                width = ((float)Screen.width / Screen.height) / currentAspect;

                targetCamera.rect = new Rect(0, 0.5f - (width / 2f), 1, width);
            }
        }
    }

    /// <summary>
    /// Returns the target's height/width: portrait values are above 1 (16:9 gives 1.778) and
    /// landscape values are their reciprocals (0.5625).
    /// </summary>
    private float GetAspect(bool isLandscape)
    {
        float ret = 1;
        if (isLandscape == false)
        {
            // 세로 화면 일 경우
            if (ratioType == RatioType.Ratio_16_by_9)
            {
                ret = 1.777777778f;
            }
            else if (ratioType == RatioType.Ratio_3_by_2)
            {
                ret = 1.5f;
            }
            else if (ratioType == RatioType.Ratio_4_by_3)
            {
                ret = 1.333333333f;
            }
        }
        else
        {
            // 가로 화면 일 경우 
            if (ratioType == RatioType.Ratio_16_by_9)
            {
                ret = 0.5625f;
            }
            else if (ratioType == RatioType.Ratio_3_by_2)
            {
                ret = 0.6666666666666667f;
            }
            else if (ratioType == RatioType.Ratio_4_by_3)
            {
                ret = 0.75f;
            }
        }

        return ret;
    }
}
