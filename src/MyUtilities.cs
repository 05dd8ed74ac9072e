/// <summary>
/// Shared helpers for the interpolations of the player and the camera.
/// </summary>
public static class MyUtilities
{
    /// <summary>
    /// Maps value linearly from fromMin..fromMax onto toMin..toMax. It does not clamp, so a value
    /// past fromMax maps past toMax.
    /// </summary>
    public static float MapValueFloat(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
    }
}
