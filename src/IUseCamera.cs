/*
 * Component that renders through a camera, set by the parameterless overload or by an explicit
 * Camera.
 */
using UnityEngine;

public interface IUseCamera
{
    void SetCamera();
    void SetCamera(Camera c);

    Camera RenderCamera
    {
        get;
        set;
    }
}
