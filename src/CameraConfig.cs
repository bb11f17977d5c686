/*
 * Holds camera tuning read from JSON. CameraInfo carries global sensitivity, zoom and inertia
 * values plus one CameraModeInfo per mode, and each mode stores a base CameraParams and a delta
 * CameraParams. GetModeInfo picks a mode, and GetParams blends its two sets linearly. The blend
 * uses the arithmetic operators on CameraParams, which act field by field and return new
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class CameraInfo
{
    public float touchSensitivity;
    public float scrollSensitivity;
    public float tweenDuration;
    public float minZoom;
    public float maxZoom;
    public float minZoomSpring;
    public float maxZoomSpring;
    public float zoomInertia;
    public float zoomFollowEffect;
    public float moveInertia;
    public float cameraExp;

    public List<CameraModeInfo> cameraModes;

    public CameraInfo(JSONNode jsonNode)
    {
        touchSensitivity = jsonNode["touchSensitivity"].AsFloat;
        scrollSensitivity = jsonNode["scrollSensitivity"].AsFloat;
        tweenDuration = jsonNode["tweenDuration"].AsFloat;
        minZoom = jsonNode["minZoom"].AsFloat;
        maxZoom = jsonNode["maxZoom"].AsFloat;
        minZoomSpring = jsonNode["minZoomSpring"].AsFloat;
        maxZoomSpring = jsonNode["maxZoomSpring"].AsFloat;
        zoomInertia = jsonNode["zoomInertia"].AsFloat;
        zoomFollowEffect = jsonNode["zoomFollowEffect"].AsFloat;
        moveInertia = jsonNode["moveInertia"].AsFloat;
        cameraExp = jsonNode["cameraExp"].AsFloat;

        cameraModes = new List<CameraModeInfo>();
        // Modes keep JSON order, which matters because GetModeInfo returns the first entry with a
        // matching mode when several share one.
        for (int i = 0; i < jsonNode["modes"].Count; i++)
        {
            CameraModeInfo cameraMode = new CameraModeInfo(jsonNode["modes"][i]);
            cameraModes.Add(cameraMode);
        }
    }

    /// <summary>
    /// Linear search that returns null when no entry matches, so callers must handle a missing
    /// mode.
    /// </summary>
    public CameraModeInfo GetModeInfo(CameraMode mode)
    {
        foreach (CameraModeInfo item in cameraModes)
        {
            if (item.mode == mode)
            {
                return item;
            }
        }

        return null;
    }
}

public class CameraModeInfo
{
    public CameraMode mode;
    public CameraParams value;
    public CameraParams delta;

    public CameraModeInfo(JSONNode jsonNode)
    {
        // The mode is stored as an integer and cast directly, so any int is accepted even if it
        // names no CameraMode member.
        mode = (CameraMode)jsonNode["mode"].AsInt;
        value = new CameraParams(jsonNode["value"]);
        delta = new CameraParams(jsonNode["delta"]);
    }

    /// <summary>
    /// Computes value + delta * deltaFactor per field. With cameraFov 60 and a delta cameraFov of
    /// 10, a factor of 0 gives 60, 0.5 gives 65 and 1 gives 70; factors outside 0..1 extrapolate.
    /// </summary>
    public CameraParams GetParams(float deltaFactor)
    {
        return value + delta * deltaFactor;
    }
}

public class CameraParams
{
    public Vector3 rootOffset;
    public Vector3 zoomOffset;
    public Vector3 targetOffset;
    public Vector3 targetAngles;

    public float cameraFov;
    public float cameraFovRatio;
    public float cameraZ;

    /// <summary>
    /// Leaves every field at zero; the operators use it and fill the fields through object
    /// initialisers.
    /// </summary>
    public CameraParams()
    {
    }

    public CameraParams(JSONNode jsonNode)
    {
        rootOffset = ParseVector3(jsonNode["rootOffset"]);
        zoomOffset = ParseVector3(jsonNode["zoomOffset"]);
        targetOffset = ParseVector3(jsonNode["targetOffset"]);
        targetAngles = ParseVector3(jsonNode["targetAngles"]);

        cameraFov = jsonNode["cameraFov"].AsFloat;
        cameraFovRatio = jsonNode["cameraFovRatio"].AsFloat;
        cameraZ = jsonNode["cameraZ"].AsFloat;
    }

    /// <summary>
    /// Builds a Vector3 from the x, y and z keys of one nested object.
    /// </summary>
    private Vector3 ParseVector3(JSONNode jsonNode)
    {
        return new Vector3(jsonNode["x"].AsFloat, jsonNode["y"].AsFloat, jsonNode["z"].AsFloat);
    }

    /// <summary>
    /// Adds the two sets field by field into a new instance, leaving both operands unchanged.
    /// </summary>
    public static CameraParams operator +(CameraParams params1, CameraParams params2)
    {
        return new CameraParams()
        {
            rootOffset = params1.rootOffset + params2.rootOffset,
            zoomOffset = params1.zoomOffset + params2.zoomOffset,
            targetOffset = params1.targetOffset + params2.targetOffset,
            targetAngles = params1.targetAngles + params2.targetAngles,
            cameraFov = params1.cameraFov + params2.cameraFov,
            cameraFovRatio = params1.cameraFovRatio + params2.cameraFovRatio,
            cameraZ = params1.cameraZ + params2.cameraZ
        };
    }

    /// <summary>
    /// Subtracts params2 from params1 field by field into a new instance, so operand order matters.
    /// </summary>
    public static CameraParams operator -(CameraParams params1, CameraParams params2)
    {
        return new CameraParams()
        {
            rootOffset = params1.rootOffset - params2.rootOffset,
            zoomOffset = params1.zoomOffset - params2.zoomOffset,
            targetOffset = params1.targetOffset - params2.targetOffset,
            targetAngles = params1.targetAngles - params2.targetAngles,
            cameraFov = params1.cameraFov - params2.cameraFov,
            cameraFovRatio = params1.cameraFovRatio - params2.cameraFovRatio,
            cameraZ = params1.cameraZ - params2.cameraZ
        };
    }

    /// <summary>
    /// Scales every vector and float field by factor, cameraFovRatio included.
    /// </summary>
    public static CameraParams operator *(CameraParams params1, float factor)
    {
        return new CameraParams()
        {
            rootOffset = params1.rootOffset * factor,
            zoomOffset = params1.zoomOffset * factor,
            targetOffset = params1.targetOffset * factor,
            targetAngles = params1.targetAngles * factor,
            cameraFov = params1.cameraFov * factor,
            cameraFovRatio = params1.cameraFovRatio * factor,
            cameraZ = params1.cameraZ * factor
        };
    }

    /// <summary>
    /// Divides each field by factor; a factor of zero follows float rules and yields infinities or
    /// NaN instead of throwing.
    /// </summary>
    public static CameraParams operator /(CameraParams params1, float factor)
    {
        return new CameraParams()
        {
            rootOffset = params1.rootOffset / factor,
            zoomOffset = params1.zoomOffset / factor,
            targetOffset = params1.targetOffset / factor,
            targetAngles = params1.targetAngles / factor,
            cameraFov = params1.cameraFov / factor,
            cameraFovRatio = params1.cameraFovRatio / factor,
            cameraZ = params1.cameraZ / factor
        };
    }
}
