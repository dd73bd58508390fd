/*
 * Maps positions between the tk2d camera's world space and the NGUI camera's world space through
 * screen coordinates.
 */
using UnityEngine;

public class PositionConvert
{
    /// <summary>
    /// tk2d转换ngui坐标
    /// </summary>
    public static Vector3 DefaultTk2dPosConvertNguiPos(Vector3 tookit2dPosition)
    {
        // Looks up both cameras by hierarchy path on every call, so both objects must exist in the
        // loaded scene.
        Camera tk2dCamera = GameObject.Find("/UIRoot/LevelChooseMap").GetComponent<Camera>();
        Camera nguiCamera = GameObject.Find("/UIRoot/Camera").GetComponent<Camera>();
        return Tk2dPosConvertNguiPos(tk2dCamera, nguiCamera, tookit2dPosition);
    }
    /// <summary>
    /// ngui转换tk2d坐标
    /// </summary>
    public static Vector3 DefaultNguiPosConvertTk2dPos(Vector3 nguiPosition)
    {
        Camera tk2dCamera = GameObject.Find("/UIRoot/LevelChooseMap").GetComponent<Camera>();
        Camera nguiCamera = GameObject.Find("/UIRoot/Camera").GetComponent<Camera>();
        return NguiPosConvertTk2dPos(tk2dCamera, nguiCamera, nguiPosition);
    }
    /// <summary>
    /// tk2d转换ngui坐标
    /// </summary>
    public static Vector3 Tk2dPosConvertNguiPos(Camera tk2dCamera, Camera nguiCamera, Vector3 tookit2dPosition)
    {
        Vector3 screenPos = tk2dCamera.WorldToScreenPoint(tookit2dPosition); 
        // Zeroing z places the result on the NGUI camera's own plane instead of at the depth the
        // tk2d point had.
        screenPos.z = 0;
        return nguiCamera.ScreenToWorldPoint(screenPos);
    }
    /// <summary>
    /// ngui转换tk2d坐标
    /// </summary>
    public static Vector3 NguiPosConvertTk2dPos(Camera tk2dCamera, Camera nguiCamera, Vector3 nguiPosition)
    {
        // Here the screen depth from the NGUI camera is carried into the tk2d conversion
        // unchanged.
        Vector3 screenPos = nguiCamera.WorldToScreenPoint(nguiPosition);
        return tk2dCamera.ScreenToWorldPoint(screenPos);
    }
}
