using UnityEngine;

public static class csCanvasResolution
{
    // Camera size for the screen's aspect: the game is laid out for 16:9, so a wider screen gets
    // a smaller size (2:1 gives about 0.89 x _value) and a narrower one a larger size.
    public static float MainCamOffset(float _value)
    {
        float targetAspect = 16.0f / 9.0f;
        float screenAspect = (float)Screen.width / Screen.height;
        return targetAspect / screenAspect * _value;
    }
}
